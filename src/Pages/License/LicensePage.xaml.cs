/*
 * A WPF license page and its view model let the user enter a license key, parse it and check it
 * with the licensing service, with an error dialog and an analytics event for each failure. In its
 * constructor the view model reads the current license status and subscribes to license-status and
 * free-download events, and Cleanup detaches those handlers. While the server check runs, a
 * tracker keeps IsBusy set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Mediadl.Analytics;
using MediaDownloader.Controls.Subscribe;
using MediaDownloader.Controls.Subscribe.Models;
using MediaDownloader.Dialogs.ErrorDialog;
using Mediadl.Framework;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Download;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.InApps;
using Mediadl.Logic.License;
using Mediadl.Logic.Localization;
using Mediadl.Logic.ViewModels;
using GalaSoft.MvvmLight.CommandWpf;
using Mediadl.Identification;
using System.Windows;

namespace MediaDownloader.Pages.License
{
    /// <summary>
    /// Логика взаимодействия для LicensePage.xaml
    /// </summary>
    public partial class LicensePage : Page
    {
        public LicensePage()
        {
            InitializeComponent();
        }
    }

    internal class LicenseViewModel : FlvtoViewModel<LicensePage>
    {
        public static string PaymentInformationUrl { get; } = Mediadl.Common.ConfigurationTokens.PaymentInfoUrl;

        public SubscribeViewModel SubscribeViewModel { get; private set; }

        private readonly ILicenseParser _licenseParser;
        private readonly IClientTracker _clientTracker;
        private readonly IClientIdProvider _clientIdProvider;
        private readonly ILicensingService _licensingService;
        private readonly IAnalyticsTracker _analyticsTracker;
        private readonly IClock _clock;
        private readonly IDownloadParameters _downloadParameters;
        private readonly IDispatcherHelper dispatcherHelper;
        private readonly ErrorViewModel.IFactory _errorViewModelFactory;
        private readonly IViewService _viewService;
        private readonly ExecutionTracker _executionTracker;

        private bool _isBusy;
        private string _licenseKey;
        private RelayCommand _submitCommand;
        private bool _isEnglishLanguage;
        private bool _isLicensed;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { this.Set(ref _isBusy, value); }
        }

        public string LicenseKey
        {
            get { return _licenseKey; }
            set
            {
                this.Set(ref _licenseKey, value);
                // Re-evaluates the submit command's can-execute predicate, so the submit button
                // follows whether the typed key is blank.
                _submitCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsLicensed
        {
            get { return _isLicensed; }
            set { this.Set(ref _isLicensed, value); }
        }

        public bool IsEnglishLanguage
        {
            get { return _isEnglishLanguage; }
            set { this.Set(ref _isEnglishLanguage, value); }
        }

        public RelayCommand SubmitCommand
        {
            get
            {
                // Created lazily on first access; it can execute only when LicenseKey is not
                // blank.
                return _submitCommand ?? (_submitCommand = new RelayCommand(
                    OnSubmit,
                    () => !LicenseKey.IsNullOrWhiteSpace(),
                    false));
            }
        }

        /// <summary>
        /// Read live from the download parameters with no backing field, so the UI learns of
        /// changes only through InstanceFreeDownloadsLeftChanged.
        /// </summary>
        public int ConversionsLeft
        {
            get
            {
                return _downloadParameters.FreeDownloadsLeft;
            }
        }

        public LicenseViewModel(
            ILicenseParser licenseParser, 
            IClientTracker clientTracker,
            IClientIdProvider clientIdProvider,
            ILicensingService licensingService,
            IAnalyticsTracker analyticsTracker,
            IClock clock,
            ITranslationService translationService,
            SubscribeViewModel.IFactory subscribeViewModelFactory,
            IDownloadParameters downloadParameters,
            IDispatcherHelper dispatcherHelper,
            ErrorViewModel.IFactory errorViewModelFactory,
            IViewService viewService)
        {
            _licenseParser = licenseParser;
            _clientTracker = clientTracker;
            _clientIdProvider = clientIdProvider;
            _licensingService = licensingService;
            _analyticsTracker = analyticsTracker;
            _clock = clock;
            _downloadParameters = downloadParameters;
            this.dispatcherHelper = dispatcherHelper;
            _errorViewModelFactory = errorViewModelFactory;
            _viewService = viewService;

            // This view model owns the subscribe view model; Cleanup cleans it up and drops the
            // reference.
            SubscribeViewModel = subscribeViewModelFactory.Create("License", SubscribeLockTarget.MainWindow);

            _downloadParameters.FreeDownloadsLeftChanged += InstanceFreeDownloadsLeftChanged;
            // IsBusy turns true when the first tracked execution starts and false only when the
            // last one ends, so overlapping executions keep the page busy until all of them
            // finish.
            _executionTracker = new ExecutionTracker(
                onFirstEnter: () => IsBusy = true,
                onLastLeave: () => IsBusy = false);

            var culture = translationService.GetCulture();
            // Only the two-letter code is compared. For example, "en-US" and "en-GB" both give
            // "en" and set true, while "de-DE" gives false.
            IsEnglishLanguage = culture.TwoLetterISOLanguageName.IsEqualsIgnoreCase("en");

            // The current status is read first, and later changes then arrive through
            // StatusChanged.
            IsLicensed = _licensingService.GetIsLicensed();
            _licensingService.StatusChanged += OnLicenseStatusChanged;
        }

        private void OnLicenseStatusChanged(object sender, Mediadl.Analytics.Models.LicenseStatusChangedEventArgs e)
        {
            IsLicensed = e.IsLicensed;
            // A status change also clears any key still typed in the box.
            LicenseKey = string.Empty;
        }

        private void ShowErrorDialog(string errorMessage)
        {
            ErrorViewModel error = _errorViewModelFactory.Create(errorMessage);
            _viewService.OpenDialog(error);
        }

        /// <summary>
        /// Parses the typed key and, on success, checks the normalized key with the licensing
        /// service. A parse failure, a faulted check or a false answer each end with a tracked
        /// error and an error dialog, while a true answer leaves nothing more for this method to
        /// do.
        /// </summary>
        private void OnSubmit()
        {
            TryGetResult<string> parseResult = _licenseParser.TryParse(LicenseKey);
            if (!parseResult.IsFound)
            {
                // Tracking runs before the key is cleared, because the event masks the current
                // LicenseKey and would otherwise report an empty key.
                TrackLicenseValidationError("Can't Parse");

                LicenseKey = "";
                ShowErrorDialog("Can't parse license key!");

                return;
            }

            // Later steps, including tracking and the server check, use the parsed value instead
            // of the raw text.
            LicenseKey = parseResult.Value;

            using (_executionTracker.TrackExecution())
            {
                TrackEnterLicenseKeyDialog("Submit_Click");

                // Result blocks the calling thread until the asynchronous check completes, and the
                // busy state stays on for that whole time.
                TryResult<bool> check = _licensingService.CheckSubscriptionLicenseKeyAsync(LicenseKey).Result;
                if (check.IsFaulted)
                {
                    TrackLicenseValidationError($"Check throws '{check.Exception}'");

                    ShowErrorDialog("Check license key failed! Try again later");
                    return;
                }

                if (!check.Value)
                {
                    TrackLicenseValidationError("Server return false");

                    ShowErrorDialog("License key is not recognized!");
                    return;
                }
            }
        }

        private void TrackEnterLicenseKeyDialog(string label)
        {
            _clientTracker.TrackInAppEvent("EnterLicenseKeyDialog", label);
        }

        private void TrackLicenseValidationError(string description)
        {
            // The event carries the failure reason with the masked key, the client id and the
            // current UTC time in the "u" sortable format.
            _analyticsTracker.SendEvent(
                "LicenseValidationError",
                $"{description}, license: '{MaskLicenseKey(LicenseKey)}'",
                $"guid: '{_clientIdProvider.GetClientId()}', time: {_clock.UtcNow:u}");
        }

        /// <summary>
        /// Masks every character except the last four. For example, "ABCD1234EFGH" (12 characters)
        /// becomes eight asterisks followed by "EFGH". Keys of four or fewer characters are masked
        /// completely, and null or empty input is returned as it is.
        /// </summary>
        private static string MaskLicenseKey(string licenseKey)
        {
            if (string.IsNullOrEmpty(licenseKey))
            {
                return licenseKey;
            }

            if (licenseKey.Length <= 4)
            {
                return new string('*', licenseKey.Length);
            }

            return new string('*', licenseKey.Length - 4) + licenseKey.Substring(licenseKey.Length - 4);
        }

        void InstanceFreeDownloadsLeftChanged(object sender, EventArgs e)
        {
            // The event may arrive on a non-UI thread, so the change notification is marshalled to
            // the UI dispatcher.
            dispatcherHelper.CheckBeginInvokeOnUI(() => RaisePropertyChanged(() => ConversionsLeft));
        }

        public override void Cleanup()
        {
            // Detaching these handlers stops the long-lived services from keeping this view model
            // alive and from calling into it after cleanup.
            _downloadParameters.FreeDownloadsLeftChanged -= InstanceFreeDownloadsLeftChanged;
            _licensingService.StatusChanged -= OnLicenseStatusChanged;
            SubscribeViewModel.Cleanup();
            SubscribeViewModel = null;

            base.Cleanup();
        }
    }
}
