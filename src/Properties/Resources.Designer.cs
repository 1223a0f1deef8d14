namespace MediaDownloader.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string a12months {
            get {
                return ResourceManager.GetString("a12months", resourceCulture);
            }
        }
        
        internal static string a1month {
            get {
                return ResourceManager.GetString("a1month", resourceCulture);
            }
        }
        
        internal static string a3months {
            get {
                return ResourceManager.GetString("a3months", resourceCulture);
            }
        }
        
        internal static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        internal static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture);
            }
        }
        
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        internal static string AddToiTunes {
            get {
                return ResourceManager.GetString("AddToiTunes", resourceCulture);
            }
        }
        
        internal static string Album {
            get {
                return ResourceManager.GetString("Album", resourceCulture);
            }
        }
        
        internal static string AlbumArtist {
            get {
                return ResourceManager.GetString("AlbumArtist", resourceCulture);
            }
        }
        
        internal static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }
        
        internal static string AndGet {
            get {
                return ResourceManager.GetString("AndGet", resourceCulture);
            }
        }
        
        internal static string Artist {
            get {
                return ResourceManager.GetString("Artist", resourceCulture);
            }
        }
        
        internal static string AtFullSpeed {
            get {
                return ResourceManager.GetString("AtFullSpeed", resourceCulture);
            }
        }
        
        internal static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        internal static string AutoUpdate {
            get {
                return ResourceManager.GetString("AutoUpdate", resourceCulture);
            }
        }
        
        internal static string AVeryImportantNotice {
            get {
                return ResourceManager.GetString("AVeryImportantNotice", resourceCulture);
            }
        }
        
        internal static string AVeryImportantNoticeMessage {
            get {
                return ResourceManager.GetString("AVeryImportantNoticeMessage", resourceCulture);
            }
        }
        
        internal static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        internal static string BestOffer {
            get {
                return ResourceManager.GetString("BestOffer", resourceCulture);
            }
        }
        
        internal static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        internal static string Buy {
            get {
                return ResourceManager.GetString("Buy", resourceCulture);
            }
        }
        
        internal static string BuyFor {
            get {
                return ResourceManager.GetString("BuyFor", resourceCulture);
            }
        }
        
        internal static string BuyPremium {
            get {
                return ResourceManager.GetString("BuyPremium", resourceCulture);
            }
        }
        
        internal static string ByDateAdded {
            get {
                return ResourceManager.GetString("ByDateAdded", resourceCulture);
            }
        }
        
        internal static string ByName {
            get {
                return ResourceManager.GetString("ByName", resourceCulture);
            }
        }
        
        internal static string BySize {
            get {
                return ResourceManager.GetString("BySize", resourceCulture);
            }
        }
        
        internal static string ByType {
            get {
                return ResourceManager.GetString("ByType", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string ChangePaymentMethod {
            get {
                return ResourceManager.GetString("ChangePaymentMethod", resourceCulture);
            }
        }
        
        internal static string ChangesSaved {
            get {
                return ResourceManager.GetString("ChangesSaved", resourceCulture);
            }
        }
        
        internal static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        
        internal static string CheckForUpdateManually {
            get {
                return ResourceManager.GetString("CheckForUpdateManually", resourceCulture);
            }
        }
        
        internal static string CheckManualAfterSevenDaysText {
            get {
                return ResourceManager.GetString("CheckManualAfterSevenDaysText", resourceCulture);
            }
        }
        
        internal static string CheckUpdateOn {
            get {
                return ResourceManager.GetString("CheckUpdateOn", resourceCulture);
            }
        }
        
        internal static string ChooseFormat {
            get {
                return ResourceManager.GetString("ChooseFormat", resourceCulture);
            }
        }
        
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        internal static string CloudStorages {
            get {
                return ResourceManager.GetString("CloudStorages", resourceCulture);
            }
        }
        
        internal static string Collections {
            get {
                return ResourceManager.GetString("Collections", resourceCulture);
            }
        }
        
        internal static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        internal static string Composer {
            get {
                return ResourceManager.GetString("Composer", resourceCulture);
            }
        }
        
        internal static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        internal static string ContactDeveloper {
            get {
                return ResourceManager.GetString("ContactDeveloper", resourceCulture);
            }
        }
        
        internal static string Conversion0Left {
            get {
                return ResourceManager.GetString("Conversion0Left", resourceCulture);
            }
        }
        
        internal static string Conversions {
            get {
                return ResourceManager.GetString("Conversions", resourceCulture);
            }
        }
        
        internal static string ConversionsAtFullSpeed {
            get {
                return ResourceManager.GetString("ConversionsAtFullSpeed", resourceCulture);
            }
        }
        
        internal static string Convert {
            get {
                return ResourceManager.GetString("Convert", resourceCulture);
            }
        }
        
        internal static string CONVERTING {
            get {
                return ResourceManager.GetString("CONVERTING", resourceCulture);
            }
        }
        
        internal static string ConvertVideos {
            get {
                return ResourceManager.GetString("ConvertVideos", resourceCulture);
            }
        }
        
        internal static string Cookies {
            get {
                return ResourceManager.GetString("Cookies", resourceCulture);
            }
        }
        
        internal static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        internal static string CopyUrl {
            get {
                return ResourceManager.GetString("CopyUrl", resourceCulture);
            }
        }
        
        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        internal static string CreateNew {
            get {
                return ResourceManager.GetString("CreateNew", resourceCulture);
            }
        }
        
        internal static string CreateSubfolders {
            get {
                return ResourceManager.GetString("CreateSubfolders", resourceCulture);
            }
        }
        
        internal static string CriticalUpdate {
            get {
                return ResourceManager.GetString("CriticalUpdate", resourceCulture);
            }
        }
        
        internal static string CriticalUpdateMessage {
            get {
                return ResourceManager.GetString("CriticalUpdateMessage", resourceCulture);
            }
        }
        
        internal static string CurrentVersion {
            get {
                return ResourceManager.GetString("CurrentVersion", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string Date_ {
            get {
                return ResourceManager.GetString("Date_", resourceCulture);
            }
        }
        
        internal static string Decline {
            get {
                return ResourceManager.GetString("Decline", resourceCulture);
            }
        }
        
        internal static string DevelopedBy {
            get {
                return ResourceManager.GetString("DevelopedBy", resourceCulture);
            }
        }
        
        internal static string DiscNumber {
            get {
                return ResourceManager.GetString("DiscNumber", resourceCulture);
            }
        }
        
        internal static string DiscountStringFormat {
            get {
                return ResourceManager.GetString("DiscountStringFormat", resourceCulture);
            }
        }
        
        internal static string DontShow {
            get {
                return ResourceManager.GetString("DontShow", resourceCulture);
            }
        }
        
        internal static string DontShowThisWindow {
            get {
                return ResourceManager.GetString("DontShowThisWindow", resourceCulture);
            }
        }
        
        internal static string DontUpdate {
            get {
                return ResourceManager.GetString("DontUpdate", resourceCulture);
            }
        }
        
        internal static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        internal static string DownloadCritical {
            get {
                return ResourceManager.GetString("DownloadCritical", resourceCulture);
            }
        }
        
        internal static string DOWNLOADING {
            get {
                return ResourceManager.GetString("DOWNLOADING", resourceCulture);
            }
        }
        
        internal static string DownloadPath_ {
            get {
                return ResourceManager.GetString("DownloadPath_", resourceCulture);
            }
        }
        
        internal static string Downloads {
            get {
                return ResourceManager.GetString("Downloads", resourceCulture);
            }
        }
        
        internal static string DoYouWantToRemove {
            get {
                return ResourceManager.GetString("DoYouWantToRemove", resourceCulture);
            }
        }
        
        internal static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        internal static string Duration_ {
            get {
                return ResourceManager.GetString("Duration_", resourceCulture);
            }
        }
        
        internal static string EditID3Tags {
            get {
                return ResourceManager.GetString("EditID3Tags", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string EnterCollectionName {
            get {
                return ResourceManager.GetString("EnterCollectionName", resourceCulture);
            }
        }
        
        internal static string EnterLicenseKey {
            get {
                return ResourceManager.GetString("EnterLicenseKey", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ERROR_ {
            get {
                return ResourceManager.GetString("ERROR_", resourceCulture);
            }
        }
        
        internal static string EULA {
            get {
                return ResourceManager.GetString("EULA", resourceCulture);
            }
        }
        
        internal static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        internal static string FailedGetUpdate {
            get {
                return ResourceManager.GetString("FailedGetUpdate", resourceCulture);
            }
        }
        
        internal static string FAQ {
            get {
                return ResourceManager.GetString("FAQ", resourceCulture);
            }
        }
        
        internal static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }
        
        internal static string Forever {
            get {
                return ResourceManager.GetString("Forever", resourceCulture);
            }
        }
        
        internal static string Free {
            get {
                return ResourceManager.GetString("Free", resourceCulture);
            }
        }
        
        internal static string FullAccess {
            get {
                return ResourceManager.GetString("FullAccess", resourceCulture);
            }
        }
        
        internal static string FullSpeedConversions {
            get {
                return ResourceManager.GetString("FullSpeedConversions", resourceCulture);
            }
        }
        
        internal static string Genre {
            get {
                return ResourceManager.GetString("Genre", resourceCulture);
            }
        }
        
        internal static string HDQuality {
            get {
                return ResourceManager.GetString("HDQuality", resourceCulture);
            }
        }
        
        internal static string HowToCancelSubscription {
            get {
                return ResourceManager.GetString("HowToCancelSubscription", resourceCulture);
            }
        }
        
        internal static string HowToUninstall {
            get {
                return ResourceManager.GetString("HowToUninstall", resourceCulture);
            }
        }
        
        internal static string HowToUseCookies {
            get {
                return ResourceManager.GetString("HowToUseCookies", resourceCulture);
            }
        }
        
        internal static string ID3TagEditor {
            get {
                return ResourceManager.GetString("ID3TagEditor", resourceCulture);
            }
        }
        
        internal static string INITIALIZED {
            get {
                return ResourceManager.GetString("INITIALIZED", resourceCulture);
            }
        }
        
        internal static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        internal static string itemsConverted_ {
            get {
                return ResourceManager.GetString("itemsConverted_", resourceCulture);
            }
        }
        
        internal static string JumpToNextTrack {
            get {
                return ResourceManager.GetString("JumpToNextTrack", resourceCulture);
            }
        }
        
        internal static string LatestVersionInstalled {
            get {
                return ResourceManager.GetString("LatestVersionInstalled", resourceCulture);
            }
        }
        
        internal static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        internal static string Left_ {
            get {
                return ResourceManager.GetString("Left_", resourceCulture);
            }
        }
        
        internal static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        internal static string LicenseAcceptTextPart1 {
            get {
                return ResourceManager.GetString("LicenseAcceptTextPart1", resourceCulture);
            }
        }
        
        internal static string LicenseAcceptTextPart2 {
            get {
                return ResourceManager.GetString("LicenseAcceptTextPart2", resourceCulture);
            }
        }
        
        internal static string LicenseAcceptTextPart3 {
            get {
                return ResourceManager.GetString("LicenseAcceptTextPart3", resourceCulture);
            }
        }
        
        internal static string LicenseActivated {
            get {
                return ResourceManager.GetString("LicenseActivated", resourceCulture);
            }
        }
        
        internal static string Link_ {
            get {
                return ResourceManager.GetString("Link_", resourceCulture);
            }
        }
        
        internal static string Lyrics {
            get {
                return ResourceManager.GetString("Lyrics", resourceCulture);
            }
        }
        
        internal static string MaximumActiveDownloads {
            get {
                return ResourceManager.GetString("MaximumActiveDownloads", resourceCulture);
            }
        }
        
        internal static string MinimizeToTrayOnClose {
            get {
                return ResourceManager.GetString("MinimizeToTrayOnClose", resourceCulture);
            }
        }
        
        internal static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        internal static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        
        internal static string MoreDetails {
            get {
                return ResourceManager.GetString("MoreDetails", resourceCulture);
            }
        }
        
        internal static string MoveToCollection {
            get {
                return ResourceManager.GetString("MoveToCollection", resourceCulture);
            }
        }
        
        internal static string MyFiles {
            get {
                return ResourceManager.GetString("MyFiles", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string Name_ {
            get {
                return ResourceManager.GetString("Name_", resourceCulture);
            }
        }
        
        internal static string NewCollectionName {
            get {
                return ResourceManager.GetString("NewCollectionName", resourceCulture);
            }
        }
        
        internal static string NewVersionAvailable {
            get {
                return ResourceManager.GetString("NewVersionAvailable", resourceCulture);
            }
        }
        
        internal static string NoDiscount {
            get {
                return ResourceManager.GetString("NoDiscount", resourceCulture);
            }
        }
        
        internal static string NoResultsFound {
            get {
                return ResourceManager.GetString("NoResultsFound", resourceCulture);
            }
        }
        
        internal static string NumberOf {
            get {
                return ResourceManager.GetString("NumberOf", resourceCulture);
            }
        }
        
        internal static string NumberOfConversionsLeft {
            get {
                return ResourceManager.GetString("NumberOfConversionsLeft", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        internal static string PasteLink {
            get {
                return ResourceManager.GetString("PasteLink", resourceCulture);
            }
        }
        
        internal static string PasteLinkOrQuery {
            get {
                return ResourceManager.GetString("PasteLinkOrQuery", resourceCulture);
            }
        }
        
        internal static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        internal static string PAUSED {
            get {
                return ResourceManager.GetString("PAUSED", resourceCulture);
            }
        }
        
        internal static string PauseDownloading {
            get {
                return ResourceManager.GetString("PauseDownloading", resourceCulture);
            }
        }
        
        internal static string PayPalMail {
            get {
                return ResourceManager.GetString("PayPalMail", resourceCulture);
            }
        }
        
        internal static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }
        
        internal static string PlayerControls {
            get {
                return ResourceManager.GetString("PlayerControls", resourceCulture);
            }
        }
        
        internal static string Playlists {
            get {
                return ResourceManager.GetString("Playlists", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        internal static string ProfitableOffer {
            get {
                return ResourceManager.GetString("ProfitableOffer", resourceCulture);
            }
        }
        
        internal static string RaffleText {
            get {
                return ResourceManager.GetString("RaffleText", resourceCulture);
            }
        }
        
        internal static string RateSelection {
            get {
                return ResourceManager.GetString("RateSelection", resourceCulture);
            }
        }
        
        internal static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        internal static string READY_ {
            get {
                return ResourceManager.GetString("READY_", resourceCulture);
            }
        }

        internal static string RebrandingMsgHeader {
            get {
                return ResourceManager.GetString("RebrandingMsgHeader", resourceCulture);
            }
        }

        internal static string RebrandingMsgRename {
            get {
                return ResourceManager.GetString("RebrandingMsgRename", resourceCulture);
            }
        }

        internal static string RebrandingMsgSubscriptions {
            get {
                return ResourceManager.GetString("RebrandingMsgSubscriptions", resourceCulture);
            }
        }

        internal static string RecentlyDownloaded {
            get {
                return ResourceManager.GetString("RecentlyDownloaded", resourceCulture);
            }
        }
        
        internal static string RecordsConvertedFiles_ {
            get {
                return ResourceManager.GetString("RecordsConvertedFiles_", resourceCulture);
            }
        }
        
        internal static string RecordsCountriesCount_ {
            get {
                return ResourceManager.GetString("RecordsCountriesCount_", resourceCulture);
            }
        }
        
        internal static string RecordsJoinCommunity {
            get {
                return ResourceManager.GetString("RecordsJoinCommunity", resourceCulture);
            }
        }
        
        internal static string RecordsMaxConversionByUser_ {
            get {
                return ResourceManager.GetString("RecordsMaxConversionByUser_", resourceCulture);
            }
        }
        
        internal static string RecordsMaxConversionFiles {
            get {
                return ResourceManager.GetString("RecordsMaxConversionFiles", resourceCulture);
            }
        }
        
        internal static string RecordsNewUsers_ {
            get {
                return ResourceManager.GetString("RecordsNewUsers_", resourceCulture);
            }
        }
        
        internal static string RecordsPopularFormatMp3 {
            get {
                return ResourceManager.GetString("RecordsPopularFormatMp3", resourceCulture);
            }
        }
        
        internal static string RecordsYesterday {
            get {
                return ResourceManager.GetString("RecordsYesterday", resourceCulture);
            }
        }
        
        internal static string ReferralAmountPurchasedYourReferrals {
            get {
                return ResourceManager.GetString("ReferralAmountPurchasedYourReferrals", resourceCulture);
            }
        }
        
        internal static string ReferralDownloadDistributionMaterials {
            get {
                return ResourceManager.GetString("ReferralDownloadDistributionMaterials", resourceCulture);
            }
        }
        
        internal static string ReferralEarnPercentFromPurchasesFormatString {
            get {
                return ResourceManager.GetString("ReferralEarnPercentFromPurchasesFormatString", resourceCulture);
            }
        }
        
        internal static string ReferralNextPayout {
            get {
                return ResourceManager.GetString("ReferralNextPayout", resourceCulture);
            }
        }
        
        internal static string ReferralPaidAllTime {
            get {
                return ResourceManager.GetString("ReferralPaidAllTime", resourceCulture);
            }
        }
        
        internal static string ReferralShareLinkText {
            get {
                return ResourceManager.GetString("ReferralShareLinkText", resourceCulture);
            }
        }
        
        internal static string ReferralTitle {
            get {
                return ResourceManager.GetString("ReferralTitle", resourceCulture);
            }
        }
        
        internal static string ReferralToReceivePercentage {
            get {
                return ResourceManager.GetString("ReferralToReceivePercentage", resourceCulture);
            }
        }
        
        internal static string RefreshAccounts {
            get {
                return ResourceManager.GetString("RefreshAccounts", resourceCulture);
            }
        }
        
        internal static string RemindMeLater {
            get {
                return ResourceManager.GetString("RemindMeLater", resourceCulture);
            }
        }
        
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        internal static string RemoveFile {
            get {
                return ResourceManager.GetString("RemoveFile", resourceCulture);
            }
        }
        
        internal static string RemoveItem {
            get {
                return ResourceManager.GetString("RemoveItem", resourceCulture);
            }
        }
        
        internal static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        internal static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }
        
        internal static string ResumeDownload {
            get {
                return ResourceManager.GetString("ResumeDownload", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }
        
        internal static string SavedCookies {
            get {
                return ResourceManager.GetString("SavedCookies", resourceCulture);
            }
        }
        
        internal static string SaveToCollection {
            get {
                return ResourceManager.GetString("SaveToCollection", resourceCulture);
            }
        }
        
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        internal static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        internal static string SelectedFormatString {
            get {
                return ResourceManager.GetString("SelectedFormatString", resourceCulture);
            }
        }
        
        internal static string SendFeedback {
            get {
                return ResourceManager.GetString("SendFeedback", resourceCulture);
            }
        }
        
        internal static string SendStatistics {
            get {
                return ResourceManager.GetString("SendStatistics", resourceCulture);
            }
        }
        
        internal static string SendTo {
            get {
                return ResourceManager.GetString("SendTo", resourceCulture);
            }
        }
        
        internal static string SendToCloudStorage {
            get {
                return ResourceManager.GetString("SendToCloudStorage", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string ShowError {
            get {
                return ResourceManager.GetString("ShowError", resourceCulture);
            }
        }
        
        internal static string ShowInFolder {
            get {
                return ResourceManager.GetString("ShowInFolder", resourceCulture);
            }
        }
        
        internal static string ShowPopup {
            get {
                return ResourceManager.GetString("ShowPopup", resourceCulture);
            }
        }
        
        internal static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        internal static string Size_ {
            get {
                return ResourceManager.GetString("Size_", resourceCulture);
            }
        }
        
        internal static string Sorting {
            get {
                return ResourceManager.GetString("Sorting", resourceCulture);
            }
        }
        
        internal static string StartDownloading {
            get {
                return ResourceManager.GetString("StartDownloading", resourceCulture);
            }
        }
        
        internal static string StartupOfferMessage1Part1 {
            get {
                return ResourceManager.GetString("StartupOfferMessage1Part1", resourceCulture);
            }
        }
        
        internal static string StartupOfferMessage1Part2 {
            get {
                return ResourceManager.GetString("StartupOfferMessage1Part2", resourceCulture);
            }
        }
        
        internal static string StartupOfferMessage1Part3 {
            get {
                return ResourceManager.GetString("StartupOfferMessage1Part3", resourceCulture);
            }
        }
        
        internal static string StartupOfferMessage2 {
            get {
                return ResourceManager.GetString("StartupOfferMessage2", resourceCulture);
            }
        }
        
        internal static string StateConvert {
            get {
                return ResourceManager.GetString("StateConvert", resourceCulture);
            }
        }
        
        internal static string StateDone {
            get {
                return ResourceManager.GetString("StateDone", resourceCulture);
            }
        }
        
        internal static string StateDownload {
            get {
                return ResourceManager.GetString("StateDownload", resourceCulture);
            }
        }
        
        internal static string StatePrepare {
            get {
                return ResourceManager.GetString("StatePrepare", resourceCulture);
            }
        }
        
        internal static string StateWait {
            get {
                return ResourceManager.GetString("StateWait", resourceCulture);
            }
        }
        
        internal static string Statistics {
            get {
                return ResourceManager.GetString("Statistics", resourceCulture);
            }
        }
        
        internal static string Stored {
            get {
                return ResourceManager.GetString("Stored", resourceCulture);
            }
        }
        
        internal static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        internal static string Subscribe {
            get {
                return ResourceManager.GetString("Subscribe", resourceCulture);
            }
        }
        
        internal static string SubscribeAndGetConversions {
            get {
                return ResourceManager.GetString("SubscribeAndGetConversions", resourceCulture);
            }
        }
        
        internal static string Subscription {
            get {
                return ResourceManager.GetString("Subscription", resourceCulture);
            }
        }
        
        internal static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        internal static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        internal static string TakeChance {
            get {
                return ResourceManager.GetString("TakeChance", resourceCulture);
            }
        }
        
        internal static string TermsOfUse {
            get {
                return ResourceManager.GetString("TermsOfUse", resourceCulture);
            }
        }
        
        internal static string TheAmountOfFiles {
            get {
                return ResourceManager.GetString("TheAmountOfFiles", resourceCulture);
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        internal static string TopDownloads {
            get {
                return ResourceManager.GetString("TopDownloads", resourceCulture);
            }
        }
        
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        internal static string TrackNumber {
            get {
                return ResourceManager.GetString("TrackNumber", resourceCulture);
            }
        }
        
        internal static string TrialPeriodDays {
            get {
                return ResourceManager.GetString("TrialPeriodDays", resourceCulture);
            }
        }
        
        internal static string TrialPeriodDiscountMessage {
            get {
                return ResourceManager.GetString("TrialPeriodDiscountMessage", resourceCulture);
            }
        }
        
        internal static string TrialPeriodEnded {
            get {
                return ResourceManager.GetString("TrialPeriodEnded", resourceCulture);
            }
        }
        
        internal static string TrialPeriodMessage {
            get {
                return ResourceManager.GetString("TrialPeriodMessage", resourceCulture);
            }
        }
        
        internal static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }
        
        internal static string TryYourLuck {
            get {
                return ResourceManager.GetString("TryYourLuck", resourceCulture);
            }
        }
        
        internal static string TurnAdsOFF {
            get {
                return ResourceManager.GetString("TurnAdsOFF", resourceCulture);
            }
        }
        
        internal static string UnableToGetUpdate {
            get {
                return ResourceManager.GetString("UnableToGetUpdate", resourceCulture);
            }
        }
        
        internal static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        internal static string UnlimitedConversions {
            get {
                return ResourceManager.GetString("UnlimitedConversions", resourceCulture);
            }
        }
        
        internal static string UnselectAll {
            get {
                return ResourceManager.GetString("UnselectAll", resourceCulture);
            }
        }
        
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        internal static string UpdateSettingsTextBlock1 {
            get {
                return ResourceManager.GetString("UpdateSettingsTextBlock1", resourceCulture);
            }
        }
        
        internal static string UpdateSettingsTextBlock2 {
            get {
                return ResourceManager.GetString("UpdateSettingsTextBlock2", resourceCulture);
            }
        }
        
        internal static string UpdateToVersion {
            get {
                return ResourceManager.GetString("UpdateToVersion", resourceCulture);
            }
        }
        
        internal static string Upgrade {
            get {
                return ResourceManager.GetString("Upgrade", resourceCulture);
            }
        }
        
        internal static string UrlCopied {
            get {
                return ResourceManager.GetString("UrlCopied", resourceCulture);
            }
        }
        
        internal static string UseCookiesCanHelpMessage {
            get {
                return ResourceManager.GetString("UseCookiesCanHelpMessage", resourceCulture);
            }
        }
        
        internal static string UseDownloadPathForTemp {
            get {
                return ResourceManager.GetString("UseDownloadPathForTemp", resourceCulture);
            }
        }
        
        internal static string UseExternalPlayer {
            get {
                return ResourceManager.GetString("UseExternalPlayer", resourceCulture);
            }
        }
        
        internal static string UserFiles {
            get {
                return ResourceManager.GetString("UserFiles", resourceCulture);
            }
        }
        
        internal static string Video {
            get {
                return ResourceManager.GetString("Video", resourceCulture);
            }
        }
        
        internal static string Volume_ {
            get {
                return ResourceManager.GetString("Volume_", resourceCulture);
            }
        }
        
        internal static string WAITING {
            get {
                return ResourceManager.GetString("WAITING", resourceCulture);
            }
        }
        
        internal static string Website {
            get {
                return ResourceManager.GetString("Website", resourceCulture);
            }
        }
        
        internal static string WindowsStartupRun {
            get {
                return ResourceManager.GetString("WindowsStartupRun", resourceCulture);
            }
        }
        
        internal static string WoDiscounts {
            get {
                return ResourceManager.GetString("WoDiscounts", resourceCulture);
            }
        }
        
        internal static string WorkInBackgroundMessage {
            get {
                return ResourceManager.GetString("WorkInBackgroundMessage", resourceCulture);
            }
        }
        
        internal static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        internal static string YouHave {
            get {
                return ResourceManager.GetString("YouHave", resourceCulture);
            }
        }
    }
}
