/*
 * Backs a referral page whose view model gives each installation a lasting numeric referral code,
 * builds a shareable link from it, and lets the user store an email address next to it. The code
 * and the email are both kept in registry-backed app settings. The code is created once and reused
 * on every later construction. The email is checked for validity on load and on save, and is
 * passed through XorWithSalt both when written and when read. From construction until Cleanup, a
 * one-second clipboard check keeps track of the last clipboard text it has seen.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.ViewModels;
using GalaSoft.MvvmLight.CommandWpf;
using Mediadl.Framework.Wpf.Dialogs;
using MediaDownloader.Dialogs.ErrorDialog;
using Mediadl.Logic.Localization;
using Mediadl.Framework;
using Mediadl.OperatingSystem.Registry;
using System.Windows;
using Mediadl.Logic.Clipboard;
using System.ComponentModel.DataAnnotations;

namespace MediaDownloader.Pages.Referral
{
    public partial class ReferralPage : Page
    {
        public ReferralPage()
        {
            InitializeComponent();
        }
    }

    internal class ReferralViewModel : FlvtoViewModel<ReferralPage>
    {
        #region Command fields

        private ICommand _saveEmailCommand;
        private ICommand _copyLinkCommand;

        #endregion

        #region Other fields

        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly ITranslationService _translationService;
        private readonly IViewService _viewService;
        private readonly ErrorViewModel.IFactory _errorViewModelFactory;
        private readonly IRegistryAppSettingsProvider _registryAppSettingsProvider;
        private readonly IClipboardProvider _clipboardProvider;
        private readonly RepeatableExecutor _executor;
        /// <summary>
        /// Set once in the constructor, either from the stored value or freshly generated;
        /// ReferralUrl is built from it only at that point.
        /// </summary>
        private readonly string _referralCode;

        private string _referralUrl;
        private string _email;
        private string _earnPercentFromPurchases;
        /// <summary>
        /// Last clipboard text seen. It is seeded at construction, updated by CheckClipboard, and
        /// set by OnCopyLink, so copying the link does not show up as a different text on the next
        /// check.
        /// </summary>
        private string _prevText;
        private const string ReferralMaterialUrlInternal =
            @"https://drive.google.com/drive/folders/REFERRAL_MATERIALS_FOLDER_ID";
        private const string ReferralUrlFormatString = @"https://downloader.example/youtube-downloader?utm_source=referral&utm_medium={0}";
        /// <summary>
        /// Registry value names for the referral code and the stored email; both are read and
        /// written through IRegistryAppSettingsProvider.
        /// </summary>
        private const string ReferralIdRegistryName = "24857-4721";
        private const string ReferralEmailRegistryName = "24857-4720";
        /// <summary>
        /// Formatted into the translated EarnPercentFromPurchases text in the constructor.
        /// </summary>
        private const int ReferralPercent = 20;

        #endregion

        #region Public properties

        public override string SubHeader => _translationService.Translate("Settings");

        public string ReferralMaterialUrl { get; } = ReferralMaterialUrlInternal;

        public string ReferralUrl
        {
            get => _referralUrl;
            set { Set(ref _referralUrl, value); }
        }

        public string Email
        {
            get => _email;
            set { Set(ref _email, value); }
        }

        public string EarnPercentFromPurchases
        {
            get => _earnPercentFromPurchases;
            set { Set(ref _earnPercentFromPurchases, value); }
        }

        #endregion

        #region Command properties

        public ICommand SaveEmailCommand => _saveEmailCommand ?? (_saveEmailCommand = new RelayCommand(OnSaveEmail));

        public ICommand CopyLinkCommand => _copyLinkCommand ?? (_copyLinkCommand = new RelayCommand(OnCopyLink));

        #endregion

        public ReferralViewModel(IDispatcherHelper dispatcherHelper, ITranslationService translationService,
            IViewService viewService, ErrorViewModel.IFactory errorViewModelFactory,
            IRegistryAppSettingsProvider registryAppSettingsProvider, IClipboardProvider clipboardProvider)
        {
            _dispatcherHelper = dispatcherHelper;
            _translationService = translationService;
            _viewService = viewService;
            _errorViewModelFactory = errorViewModelFactory;
            _registryAppSettingsProvider = registryAppSettingsProvider;
            _clipboardProvider = clipboardProvider;

            // The code is written back only when none was found, so later constructions read the
            // same code instead of drawing a new one.
            var getReferralCodeTryResult = _registryAppSettingsProvider.TryGetValue(ReferralIdRegistryName);
            if (getReferralCodeTryResult.IsFound)
            {
                _referralCode = getReferralCodeTryResult.Value;
            }
            else
            {
                _referralCode = GetRandomCodeString();
                _registryAppSettingsProvider.TrySetValue(ReferralIdRegistryName, _referralCode);
            }

            // For example, code 1234567 yields a link ending in utm_medium=1234567.
            ReferralUrl = string.Format(ReferralUrlFormatString, _referralCode);

            var getEmailTryResult = _registryAppSettingsProvider.TryGetValue(ReferralEmailRegistryName);
            if (getEmailTryResult.IsFound)
            {
                // The stored value is passed through XorWithSalt before validation. A value that
                // fails IsEmailValid is shown as an empty field, not as the raw text.
                var email = getEmailTryResult.Value.XorWithSalt();
                Email = IsEmailValid(email) ? email : string.Empty;
            }
            else
            {
                Email = string.Empty;
            }

            var earnPercentFromPurchasesFormatString = _translationService.Translate("ReferralEarnPercentFromPurchasesFormatString");
            EarnPercentFromPurchases = string.Format(earnPercentFromPurchasesFormatString, ReferralPercent);

            // Seeding with the current clipboard text keeps text copied before the page opened
            // from counting as a change on the first check.
            _prevText = _clipboardProvider.ContainsText() ? _clipboardProvider.GetText() : string.Empty;
            // Runs CheckClipboard every second until Cleanup calls Stop.
            _executor = new RepeatableExecutor(CheckClipboard, TimeSpan.FromSeconds(1));
            _executor.Start();
        }

        /// <summary>
        /// Compares case-insensitively, so text that differs only in letter case does not replace
        /// _prevText; any exception from the clipboard provider is swallowed.
        /// </summary>
        private void CheckClipboard()
        {
            try
            {
                if (!_clipboardProvider.ContainsText()) return;

                var newText = _clipboardProvider.GetText();
                if (newText.IsEqualsIgnoreCase(_prevText)) return;
                _prevText = newText;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// A blank field deletes the stored value. A valid address is stored after XorWithSalt. An
        /// invalid one leaves the stored value as it was and shows an error dialog, which is opened
        /// on the UI thread.
        /// </summary>
        private void OnSaveEmail()
        {
            if (Email.IsNullOrWhiteSpace())
            {
                _registryAppSettingsProvider.TryDeleteKey(ReferralEmailRegistryName, false);
                return;
            }

            if (IsEmailValid(Email))
            {
                if (Email.IsNullOrWhiteSpace())
                {
                    Email = string.Empty;
                }

                _registryAppSettingsProvider.TrySetValue(ReferralEmailRegistryName, Email.XorWithSalt());
            }
            else
            {
                var vm = _errorViewModelFactory.Create("The email address is not valid or in the wrong format");
                _dispatcherHelper.CheckBeginInvokeOnUI(() => _viewService.OpenDialog(vm));
            }
        }

        /// <summary>
        /// Null, empty or whitespace input returns false before EmailAddressAttribute is consulted;
        /// any exception it throws also yields false.
        /// </summary>
        private static bool IsEmailValid(string email)
        {
            try
            {
                return !string.IsNullOrWhiteSpace(email) &&
                       new EmailAddressAttribute().IsValid(email);
            }
            catch
            {
                return false;
            }
        }

        private static string GetRandomCodeString()
        {
            // The upper bound of Next is exclusive, so the result always has seven digits, from
            // 1000000 to 9999998.
            return new Random().Next(1000000, 9999999).ToString();
        }

        private void OnCopyLink()
        {
            try
            {
                // _prevText is updated before the clipboard is written, so the next check sees the
                // link as already known; a failure to set the clipboard is ignored.
                _prevText = ReferralUrl;
                Clipboard.SetText(ReferralUrl);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Stops the repeating clipboard check; without this call the executor keeps invoking
        /// CheckClipboard after the page is gone.
        /// </summary>
        public override void Cleanup()
        {
            _executor.Stop();
            base.Cleanup();
        }
    }
}
