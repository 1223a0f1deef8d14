namespace MediaDownloader.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MediaDownloader.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string a12months {
            get {
                return ResourceManager.GetString("a12months", resourceCulture);
            }
        }
        
        public static string a1month {
            get {
                return ResourceManager.GetString("a1month", resourceCulture);
            }
        }
        
        public static string a3months {
            get {
                return ResourceManager.GetString("a3months", resourceCulture);
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddToiTunes {
            get {
                return ResourceManager.GetString("AddToiTunes", resourceCulture);
            }
        }
        
        public static string Album {
            get {
                return ResourceManager.GetString("Album", resourceCulture);
            }
        }
        
        public static string AlbumArtist {
            get {
                return ResourceManager.GetString("AlbumArtist", resourceCulture);
            }
        }
        
        public static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }
        
        public static string AndGet {
            get {
                return ResourceManager.GetString("AndGet", resourceCulture);
            }
        }
        
        public static string Artist {
            get {
                return ResourceManager.GetString("Artist", resourceCulture);
            }
        }
        
        public static string AtFullSpeed {
            get {
                return ResourceManager.GetString("AtFullSpeed", resourceCulture);
            }
        }
        
        public static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        public static string AutoUpdate {
            get {
                return ResourceManager.GetString("AutoUpdate", resourceCulture);
            }
        }
        
        public static string AVeryImportantNotice {
            get {
                return ResourceManager.GetString("AVeryImportantNotice", resourceCulture);
            }
        }
        
        public static string AVeryImportantNoticeMessage {
            get {
                return ResourceManager.GetString("AVeryImportantNoticeMessage", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BestOffer {
            get {
                return ResourceManager.GetString("BestOffer", resourceCulture);
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string Buy {
            get {
                return ResourceManager.GetString("Buy", resourceCulture);
            }
        }
        
        public static string BuyFor {
            get {
                return ResourceManager.GetString("BuyFor", resourceCulture);
            }
        }
        
        public static string BuyPremium {
            get {
                return ResourceManager.GetString("BuyPremium", resourceCulture);
            }
        }
        
        public static string ByDateAdded {
            get {
                return ResourceManager.GetString("ByDateAdded", resourceCulture);
            }
        }
        
        public static string ByName {
            get {
                return ResourceManager.GetString("ByName", resourceCulture);
            }
        }
        
        public static string BySize {
            get {
                return ResourceManager.GetString("BySize", resourceCulture);
            }
        }
        
        public static string ByType {
            get {
                return ResourceManager.GetString("ByType", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string ChangePaymentMethod {
            get {
                return ResourceManager.GetString("ChangePaymentMethod", resourceCulture);
            }
        }
        
        public static string ChangesSaved {
            get {
                return ResourceManager.GetString("ChangesSaved", resourceCulture);
            }
        }
        
        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        
        public static string CheckForUpdateManually {
            get {
                return ResourceManager.GetString("CheckForUpdateManually", resourceCulture);
            }
        }
        
        public static string CheckManualAfterSevenDaysText {
            get {
                return ResourceManager.GetString("CheckManualAfterSevenDaysText", resourceCulture);
            }
        }
        
        public static string CheckUpdateOn {
            get {
                return ResourceManager.GetString("CheckUpdateOn", resourceCulture);
            }
        }
        
        public static string ChooseFormat {
            get {
                return ResourceManager.GetString("ChooseFormat", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CloudStorages {
            get {
                return ResourceManager.GetString("CloudStorages", resourceCulture);
            }
        }
        
        public static string Collections {
            get {
                return ResourceManager.GetString("Collections", resourceCulture);
            }
        }
        
        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        public static string Composer {
            get {
                return ResourceManager.GetString("Composer", resourceCulture);
            }
        }
        
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        public static string ContactDeveloper {
            get {
                return ResourceManager.GetString("ContactDeveloper", resourceCulture);
            }
        }
        
        public static string Conversion0Left {
            get {
                return ResourceManager.GetString("Conversion0Left", resourceCulture);
            }
        }
        
        public static string Conversions {
            get {
                return ResourceManager.GetString("Conversions", resourceCulture);
            }
        }
        
        public static string ConversionsAtFullSpeed {
            get {
                return ResourceManager.GetString("ConversionsAtFullSpeed", resourceCulture);
            }
        }
        
        public static string Convert {
            get {
                return ResourceManager.GetString("Convert", resourceCulture);
            }
        }
        
        public static string CONVERTING {
            get {
                return ResourceManager.GetString("CONVERTING", resourceCulture);
            }
        }
        
        public static string ConvertVideos {
            get {
                return ResourceManager.GetString("ConvertVideos", resourceCulture);
            }
        }
        
        public static string Cookies {
            get {
                return ResourceManager.GetString("Cookies", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyUrl {
            get {
                return ResourceManager.GetString("CopyUrl", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateNew {
            get {
                return ResourceManager.GetString("CreateNew", resourceCulture);
            }
        }
        
        public static string CreateSubfolders {
            get {
                return ResourceManager.GetString("CreateSubfolders", resourceCulture);
            }
        }
        
        public static string CriticalUpdate {
            get {
                return ResourceManager.GetString("CriticalUpdate", resourceCulture);
            }
        }
        
        public static string CriticalUpdateMessage {
            get {
                return ResourceManager.GetString("CriticalUpdateMessage", resourceCulture);
            }
        }
        
        public static string CurrentVersion {
            get {
                return ResourceManager.GetString("CurrentVersion", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string Date_ {
            get {
                return ResourceManager.GetString("Date_", resourceCulture);
            }
        }
        
        public static string Decline {
            get {
                return ResourceManager.GetString("Decline", resourceCulture);
            }
        }
        
        public static string DevelopedBy {
            get {
                return ResourceManager.GetString("DevelopedBy", resourceCulture);
            }
        }
        
        public static string DiscNumber {
            get {
                return ResourceManager.GetString("DiscNumber", resourceCulture);
            }
        }
        
        public static string DiscountStringFormat {
            get {
                return ResourceManager.GetString("DiscountStringFormat", resourceCulture);
            }
        }
        
        public static string DontShow {
            get {
                return ResourceManager.GetString("DontShow", resourceCulture);
            }
        }
        
        public static string DontShowThisWindow {
            get {
                return ResourceManager.GetString("DontShowThisWindow", resourceCulture);
            }
        }
        
        public static string DontUpdate {
            get {
                return ResourceManager.GetString("DontUpdate", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string DownloadCritical {
            get {
                return ResourceManager.GetString("DownloadCritical", resourceCulture);
            }
        }
        
        public static string DOWNLOADING {
            get {
                return ResourceManager.GetString("DOWNLOADING", resourceCulture);
            }
        }
        
        public static string DownloadPath_ {
            get {
                return ResourceManager.GetString("DownloadPath_", resourceCulture);
            }
        }
        
        public static string Downloads {
            get {
                return ResourceManager.GetString("Downloads", resourceCulture);
            }
        }
        
        public static string DoYouWantToRemove {
            get {
                return ResourceManager.GetString("DoYouWantToRemove", resourceCulture);
            }
        }
        
        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        public static string Duration_ {
            get {
                return ResourceManager.GetString("Duration_", resourceCulture);
            }
        }
        
        public static string EditID3Tags {
            get {
                return ResourceManager.GetString("EditID3Tags", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EnterCollectionName {
            get {
                return ResourceManager.GetString("EnterCollectionName", resourceCulture);
            }
        }
        
        public static string EnterLicenseKey {
            get {
                return ResourceManager.GetString("EnterLicenseKey", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ERROR_ {
            get {
                return ResourceManager.GetString("ERROR_", resourceCulture);
            }
        }
        
        public static string EULA {
            get {
                return ResourceManager.GetString("EULA", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string FailedGetUpdate {
            get {
                return ResourceManager.GetString("FailedGetUpdate", resourceCulture);
            }
        }
        
        public static string FAQ {
            get {
                return ResourceManager.GetString("FAQ", resourceCulture);
            }
        }
        
        public static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }
        
        public static string Forever {
            get {
                return ResourceManager.GetString("Forever", resourceCulture);
            }
        }
        
        public static string Free {
            get {
                return ResourceManager.GetString("Free", resourceCulture);
            }
        }
        
        public static string FullAccess {
            get {
                return ResourceManager.GetString("FullAccess", resourceCulture);
            }
        }
        
        public static string FullSpeedConversions {
            get {
                return ResourceManager.GetString("FullSpeedConversions", resourceCulture);
            }
        }
        
        public static string Genre {
            get {
                return ResourceManager.GetString("Genre", resourceCulture);
            }
        }
        
        public static string HDQuality {
            get {
                return ResourceManager.GetString("HDQuality", resourceCulture);
            }
        }
        
        public static string HowToCancelSubscription {
            get {
                return ResourceManager.GetString("HowToCancelSubscription", resourceCulture);
            }
        }
        
        public static string HowToUninstall {
            get {
                return ResourceManager.GetString("HowToUninstall", resourceCulture);
            }
        }
        
        public static string HowToUseCookies {
            get {
                return ResourceManager.GetString("HowToUseCookies", resourceCulture);
            }
        }
        
        public static string ID3TagEditor {
            get {
                return ResourceManager.GetString("ID3TagEditor", resourceCulture);
            }
        }
        
        public static string INITIALIZED {
            get {
                return ResourceManager.GetString("INITIALIZED", resourceCulture);
            }
        }
        
        public static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        public static string itemsConverted_ {
            get {
                return ResourceManager.GetString("itemsConverted_", resourceCulture);
            }
        }
        
        public static string JumpToNextTrack {
            get {
                return ResourceManager.GetString("JumpToNextTrack", resourceCulture);
            }
        }
        
        public static string LatestVersionInstalled {
            get {
                return ResourceManager.GetString("LatestVersionInstalled", resourceCulture);
            }
        }
        
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        public static string Left_ {
            get {
                return ResourceManager.GetString("Left_", resourceCulture);
            }
        }
        
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string LicenseAcceptTextPart1 {
            get {
                return ResourceManager.GetString("LicenseAcceptTextPart1", resourceCulture);
            }
        }
        
        public static string LicenseAcceptTextPart2 {
            get {
                return ResourceManager.GetString("LicenseAcceptTextPart2", resourceCulture);
            }
        }
        
        public static string LicenseAcceptTextPart3 {
            get {
                return ResourceManager.GetString("LicenseAcceptTextPart3", resourceCulture);
            }
        }
        
        public static string LicenseActivated {
            get {
                return ResourceManager.GetString("LicenseActivated", resourceCulture);
            }
        }
        
        public static string Link_ {
            get {
                return ResourceManager.GetString("Link_", resourceCulture);
            }
        }
        
        public static string Lyrics {
            get {
                return ResourceManager.GetString("Lyrics", resourceCulture);
            }
        }
        
        public static string MaximumActiveDownloads {
            get {
                return ResourceManager.GetString("MaximumActiveDownloads", resourceCulture);
            }
        }
        
        public static string MinimizeToTrayOnClose {
            get {
                return ResourceManager.GetString("MinimizeToTrayOnClose", resourceCulture);
            }
        }
        
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        
        public static string MoreDetails {
            get {
                return ResourceManager.GetString("MoreDetails", resourceCulture);
            }
        }
        
        public static string MoveToCollection {
            get {
                return ResourceManager.GetString("MoveToCollection", resourceCulture);
            }
        }
        
        public static string MyFiles {
            get {
                return ResourceManager.GetString("MyFiles", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string Name_ {
            get {
                return ResourceManager.GetString("Name_", resourceCulture);
            }
        }
        
        public static string NewCollectionName {
            get {
                return ResourceManager.GetString("NewCollectionName", resourceCulture);
            }
        }
        
        public static string NewVersionAvailable {
            get {
                return ResourceManager.GetString("NewVersionAvailable", resourceCulture);
            }
        }
        
        public static string NoDiscount {
            get {
                return ResourceManager.GetString("NoDiscount", resourceCulture);
            }
        }
        
        public static string NoResultsFound {
            get {
                return ResourceManager.GetString("NoResultsFound", resourceCulture);
            }
        }
        
        public static string NumberOf {
            get {
                return ResourceManager.GetString("NumberOf", resourceCulture);
            }
        }
        
        public static string NumberOfConversionsLeft {
            get {
                return ResourceManager.GetString("NumberOfConversionsLeft", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string PasteLink {
            get {
                return ResourceManager.GetString("PasteLink", resourceCulture);
            }
        }
        
        public static string PasteLinkOrQuery {
            get {
                return ResourceManager.GetString("PasteLinkOrQuery", resourceCulture);
            }
        }
        
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        public static string PAUSED {
            get {
                return ResourceManager.GetString("PAUSED", resourceCulture);
            }
        }
        
        public static string PauseDownloading {
            get {
                return ResourceManager.GetString("PauseDownloading", resourceCulture);
            }
        }
        
        public static string PayPalMail {
            get {
                return ResourceManager.GetString("PayPalMail", resourceCulture);
            }
        }
        
        public static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }
        
        public static string PlayerControls {
            get {
                return ResourceManager.GetString("PlayerControls", resourceCulture);
            }
        }
        
        public static string Playlists {
            get {
                return ResourceManager.GetString("Playlists", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string ProfitableOffer {
            get {
                return ResourceManager.GetString("ProfitableOffer", resourceCulture);
            }
        }
        
        public static string RaffleText {
            get {
                return ResourceManager.GetString("RaffleText", resourceCulture);
            }
        }
        
        public static string RateSelection {
            get {
                return ResourceManager.GetString("RateSelection", resourceCulture);
            }
        }
        
        public static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        public static string READY_ {
            get {
                return ResourceManager.GetString("READY_", resourceCulture);
            }
        }

        public static string RebrandingMsgHeader {
            get {
                return ResourceManager.GetString("RebrandingMsgHeader", resourceCulture);
            }
        }

        public static string RebrandingMsgRename {
            get {
                return ResourceManager.GetString("RebrandingMsgRename", resourceCulture);
            }
        }

        public static string RebrandingMsgSubscriptions {
            get {
                return ResourceManager.GetString("RebrandingMsgSubscriptions", resourceCulture);
            }
        }

        public static string RecentlyDownloaded {
            get {
                return ResourceManager.GetString("RecentlyDownloaded", resourceCulture);
            }
        }
        
        public static string RecordsConvertedFiles_ {
            get {
                return ResourceManager.GetString("RecordsConvertedFiles_", resourceCulture);
            }
        }
        
        public static string RecordsCountriesCount_ {
            get {
                return ResourceManager.GetString("RecordsCountriesCount_", resourceCulture);
            }
        }
        
        public static string RecordsJoinCommunity {
            get {
                return ResourceManager.GetString("RecordsJoinCommunity", resourceCulture);
            }
        }
        
        public static string RecordsMaxConversionByUser_ {
            get {
                return ResourceManager.GetString("RecordsMaxConversionByUser_", resourceCulture);
            }
        }
        
        public static string RecordsMaxConversionFiles {
            get {
                return ResourceManager.GetString("RecordsMaxConversionFiles", resourceCulture);
            }
        }
        
        public static string RecordsNewUsers_ {
            get {
                return ResourceManager.GetString("RecordsNewUsers_", resourceCulture);
            }
        }
        
        public static string RecordsPopularFormatMp3 {
            get {
                return ResourceManager.GetString("RecordsPopularFormatMp3", resourceCulture);
            }
        }
        
        public static string RecordsYesterday {
            get {
                return ResourceManager.GetString("RecordsYesterday", resourceCulture);
            }
        }
        
        public static string ReferralAmountPurchasedYourReferrals {
            get {
                return ResourceManager.GetString("ReferralAmountPurchasedYourReferrals", resourceCulture);
            }
        }
        
        public static string ReferralDownloadDistributionMaterials {
            get {
                return ResourceManager.GetString("ReferralDownloadDistributionMaterials", resourceCulture);
            }
        }
        
        public static string ReferralEarnPercentFromPurchasesFormatString {
            get {
                return ResourceManager.GetString("ReferralEarnPercentFromPurchasesFormatString", resourceCulture);
            }
        }
        
        public static string ReferralNextPayout {
            get {
                return ResourceManager.GetString("ReferralNextPayout", resourceCulture);
            }
        }
        
        public static string ReferralPaidAllTime {
            get {
                return ResourceManager.GetString("ReferralPaidAllTime", resourceCulture);
            }
        }
        
        public static string ReferralShareLinkText {
            get {
                return ResourceManager.GetString("ReferralShareLinkText", resourceCulture);
            }
        }
        
        public static string ReferralTitle {
            get {
                return ResourceManager.GetString("ReferralTitle", resourceCulture);
            }
        }
        
        public static string ReferralToReceivePercentage {
            get {
                return ResourceManager.GetString("ReferralToReceivePercentage", resourceCulture);
            }
        }
        
        public static string RefreshAccounts {
            get {
                return ResourceManager.GetString("RefreshAccounts", resourceCulture);
            }
        }
        
        public static string RemindMeLater {
            get {
                return ResourceManager.GetString("RemindMeLater", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveFile {
            get {
                return ResourceManager.GetString("RemoveFile", resourceCulture);
            }
        }
        
        public static string RemoveItem {
            get {
                return ResourceManager.GetString("RemoveItem", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }
        
        public static string ResumeDownload {
            get {
                return ResourceManager.GetString("ResumeDownload", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }
        
        public static string SavedCookies {
            get {
                return ResourceManager.GetString("SavedCookies", resourceCulture);
            }
        }
        
        public static string SaveToCollection {
            get {
                return ResourceManager.GetString("SaveToCollection", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectedFormatString {
            get {
                return ResourceManager.GetString("SelectedFormatString", resourceCulture);
            }
        }
        
        public static string SendFeedback {
            get {
                return ResourceManager.GetString("SendFeedback", resourceCulture);
            }
        }
        
        public static string SendStatistics {
            get {
                return ResourceManager.GetString("SendStatistics", resourceCulture);
            }
        }
        
        public static string SendTo {
            get {
                return ResourceManager.GetString("SendTo", resourceCulture);
            }
        }
        
        public static string SendToCloudStorage {
            get {
                return ResourceManager.GetString("SendToCloudStorage", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string ShowError {
            get {
                return ResourceManager.GetString("ShowError", resourceCulture);
            }
        }
        
        public static string ShowInFolder {
            get {
                return ResourceManager.GetString("ShowInFolder", resourceCulture);
            }
        }
        
        public static string ShowPopup {
            get {
                return ResourceManager.GetString("ShowPopup", resourceCulture);
            }
        }
        
        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        public static string Size_ {
            get {
                return ResourceManager.GetString("Size_", resourceCulture);
            }
        }
        
        public static string Sorting {
            get {
                return ResourceManager.GetString("Sorting", resourceCulture);
            }
        }
        
        public static string StartDownloading {
            get {
                return ResourceManager.GetString("StartDownloading", resourceCulture);
            }
        }
        
        public static string StartupOfferMessage1Part1 {
            get {
                return ResourceManager.GetString("StartupOfferMessage1Part1", resourceCulture);
            }
        }
        
        public static string StartupOfferMessage1Part2 {
            get {
                return ResourceManager.GetString("StartupOfferMessage1Part2", resourceCulture);
            }
        }
        
        public static string StartupOfferMessage1Part3 {
            get {
                return ResourceManager.GetString("StartupOfferMessage1Part3", resourceCulture);
            }
        }
        
        public static string StartupOfferMessage2 {
            get {
                return ResourceManager.GetString("StartupOfferMessage2", resourceCulture);
            }
        }
        
        public static string StateConvert {
            get {
                return ResourceManager.GetString("StateConvert", resourceCulture);
            }
        }
        
        public static string StateDone {
            get {
                return ResourceManager.GetString("StateDone", resourceCulture);
            }
        }
        
        public static string StateDownload {
            get {
                return ResourceManager.GetString("StateDownload", resourceCulture);
            }
        }
        
        public static string StatePrepare {
            get {
                return ResourceManager.GetString("StatePrepare", resourceCulture);
            }
        }
        
        public static string StateWait {
            get {
                return ResourceManager.GetString("StateWait", resourceCulture);
            }
        }
        
        public static string Statistics {
            get {
                return ResourceManager.GetString("Statistics", resourceCulture);
            }
        }
        
        public static string Stored {
            get {
                return ResourceManager.GetString("Stored", resourceCulture);
            }
        }
        
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        public static string Subscribe {
            get {
                return ResourceManager.GetString("Subscribe", resourceCulture);
            }
        }
        
        public static string SubscribeAndGetConversions {
            get {
                return ResourceManager.GetString("SubscribeAndGetConversions", resourceCulture);
            }
        }
        
        public static string Subscription {
            get {
                return ResourceManager.GetString("Subscription", resourceCulture);
            }
        }
        
        public static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        public static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        public static string TakeChance {
            get {
                return ResourceManager.GetString("TakeChance", resourceCulture);
            }
        }
        
        public static string TermsOfUse {
            get {
                return ResourceManager.GetString("TermsOfUse", resourceCulture);
            }
        }
        
        public static string TheAmountOfFiles {
            get {
                return ResourceManager.GetString("TheAmountOfFiles", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string TopDownloads {
            get {
                return ResourceManager.GetString("TopDownloads", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string TrackNumber {
            get {
                return ResourceManager.GetString("TrackNumber", resourceCulture);
            }
        }
        
        public static string TrialPeriodDays {
            get {
                return ResourceManager.GetString("TrialPeriodDays", resourceCulture);
            }
        }
        
        public static string TrialPeriodDiscountMessage {
            get {
                return ResourceManager.GetString("TrialPeriodDiscountMessage", resourceCulture);
            }
        }
        
        public static string TrialPeriodEnded {
            get {
                return ResourceManager.GetString("TrialPeriodEnded", resourceCulture);
            }
        }
        
        public static string TrialPeriodMessage {
            get {
                return ResourceManager.GetString("TrialPeriodMessage", resourceCulture);
            }
        }
        
        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }
        
        public static string TryYourLuck {
            get {
                return ResourceManager.GetString("TryYourLuck", resourceCulture);
            }
        }
        
        public static string TurnAdsOFF {
            get {
                return ResourceManager.GetString("TurnAdsOFF", resourceCulture);
            }
        }
        
        public static string UnableToGetUpdate {
            get {
                return ResourceManager.GetString("UnableToGetUpdate", resourceCulture);
            }
        }
        
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        public static string UnlimitedConversions {
            get {
                return ResourceManager.GetString("UnlimitedConversions", resourceCulture);
            }
        }
        
        public static string UnselectAll {
            get {
                return ResourceManager.GetString("UnselectAll", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateSettingsTextBlock1 {
            get {
                return ResourceManager.GetString("UpdateSettingsTextBlock1", resourceCulture);
            }
        }
        
        public static string UpdateSettingsTextBlock2 {
            get {
                return ResourceManager.GetString("UpdateSettingsTextBlock2", resourceCulture);
            }
        }
        
        public static string UpdateToVersion {
            get {
                return ResourceManager.GetString("UpdateToVersion", resourceCulture);
            }
        }
        
        public static string Upgrade {
            get {
                return ResourceManager.GetString("Upgrade", resourceCulture);
            }
        }
        
        public static string UrlCopied {
            get {
                return ResourceManager.GetString("UrlCopied", resourceCulture);
            }
        }
        
        public static string UseCookiesCanHelpMessage {
            get {
                return ResourceManager.GetString("UseCookiesCanHelpMessage", resourceCulture);
            }
        }
        
        public static string UseDownloadPathForTemp {
            get {
                return ResourceManager.GetString("UseDownloadPathForTemp", resourceCulture);
            }
        }
        
        public static string UseExternalPlayer {
            get {
                return ResourceManager.GetString("UseExternalPlayer", resourceCulture);
            }
        }
        
        public static string UserFiles {
            get {
                return ResourceManager.GetString("UserFiles", resourceCulture);
            }
        }
        
        public static string Video {
            get {
                return ResourceManager.GetString("Video", resourceCulture);
            }
        }
        
        public static string Volume_ {
            get {
                return ResourceManager.GetString("Volume_", resourceCulture);
            }
        }
        
        public static string WAITING {
            get {
                return ResourceManager.GetString("WAITING", resourceCulture);
            }
        }
        
        public static string Website {
            get {
                return ResourceManager.GetString("Website", resourceCulture);
            }
        }
        
        public static string WindowsStartupRun {
            get {
                return ResourceManager.GetString("WindowsStartupRun", resourceCulture);
            }
        }
        
        public static string WoDiscounts {
            get {
                return ResourceManager.GetString("WoDiscounts", resourceCulture);
            }
        }
        
        public static string WorkInBackgroundMessage {
            get {
                return ResourceManager.GetString("WorkInBackgroundMessage", resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        public static string YouHave {
            get {
                return ResourceManager.GetString("YouHave", resourceCulture);
            }
        }
    }
}
