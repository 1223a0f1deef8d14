/*
 * Backs the settings page. The view model is constructed with its services, and once Grace has
 * injected the three cloud storage clients, it loads the current settings, cloud sign-in states,
 * subscription links, download-count choices and cookie count on a pool thread. While loading,
 * property changes are ignored; once loading ends, any other property change shows and enables the
 * save button. Saving first checks that the download folder is writable, then copies the edited
 * values into the shared settings object and saves it. After that it applies auto-run and culture,
 * signs out of each cloud the user disconnected, and asks through the messenger for the page to
 * close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Grace.DependencyInjection.Attributes;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Analytics.Amplitude;
using Mediadl.Analytics.Models;
using Mediadl.Analytics.Providers;
using Mediadl.Cloud;
using Mediadl.Common;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.Framework.Exceptions;
using Mediadl.Framework.Wpf.Commands;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.ApplicationInfo;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.InApps;
using Mediadl.Logic.InApps.Models;
using Mediadl.Logic.Localization;
using Mediadl.Logic.ViewModels;
using Mediadl.OperatingSystem.IO;
using Mediadl.OperatingSystem.Registry;
using Mediadl.Settings;
using Mediadl.Settings.Enums;
using Mediadl.Settings.Exceptions;
using Mediadl.MediaSources.HttpProvider;
using Mediadl.Logic.Analytics;
using MediaDownloader.Dialogs.ErrorDialog.Logic;
using Mediadl.Logic.Executor;
using MediaDownloader.Dialogs.ErrorDialog;

namespace MediaDownloader.Pages.Settings
{
    public partial class SettingsPage : Page
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }

    internal class SettingsViewModel : FlvtoViewModel<SettingsPage>
    {
        #region Imports

        /// <summary>
        /// Injected by key after construction. FillFromSettings reads each client's
        /// saved-credential state, and OnSaveSettingsAsync signs out of the clients whose flag is
        /// false, so the clients must be set before loading starts.
        /// </summary>
        [Import(Key = "OneDrive")]
        public ICloudStorageApiClient OneDriveClient { protected get; set; }

        [Import(Key = "GoogleDrive")]
        public ICloudStorageApiClient GoogleDriveClient { protected get; set; }

        [Import(Key = "Dropbox")]
        public ICloudStorageApiClient DropboxClient { protected get; set; }

        #endregion

        #region Fields

        private readonly ILocalizationService _localizationService;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IApplicationInfoProvider _applicationInfoProvider;
        private readonly IMessenger _messenger;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IAmplitudeTracker _amplitudeTracker;
        private readonly ITranslationService _translationService;
        private readonly ILicensingService _licensingService;
        private readonly IClock _clock;
        private readonly IViewService _viewService;
        private readonly ErrorViewModel.IFactory _errorViewModelFactory;
        private readonly IDirectoryProvider _directoryProvider;
        private readonly IAutoRunProvider _autoRunProvider;
        private readonly ICookieProvider _cookieProvider;
        private readonly IFileProvider _fileProvider;
        private readonly IClientTracker _clientTracker;
        private readonly IShellExecutor _shellExecutor;
        private readonly ExceptionHandler _exceptionHandler;

        /// <summary>
        /// Each command is created on first access and cached in its field.
        /// </summary>
        private ICommand _clearCloudsCommand;
        private ICommand _addCookiesCommand;
        private ICommand _clearCookiesCommand;
        private ICommand _saveSettingsCommand;
        private ICommand _browseCommand;

        private CultureInfo _selectedCulture;
        private UpdateModeEnum _updateMode;
        private bool _isDropboxConnected;
        private bool _isGoogleDriveConnected;
        private bool _isOneDriveConnected;
        private bool _hdQuality;
        private bool _isSubfolders;
        private bool _isPopup;
        private bool _isWindowsStartup;
        private bool _minimizeToTrayOnClose;
        private bool _isSaveButtonVisible;
        private bool _isSaveButtonEnabled;
        /// <summary>
        /// Gates OnPropertyChanged. It is set to true only as the last step of FillFromSettings, so
        /// values filled in from settings are not treated as user edits.
        /// </summary>
        private bool _isSettingsLoaded;
        private bool _showSubscriptionInfo;
        private int _maximumDownloads;
        private int _cookiesCount;
        private string _downloadPath;
        /// <summary>
        /// Both stay empty unless FillFromSettings finds a current subscription that has both a
        /// cancel link and an update link.
        /// </summary>
        private string _unsubscribeUrl = string.Empty;
        private string _updatePaymentUrl = string.Empty;
        private bool _isTempInDownloadFolder;
        private bool _isPlayNext;
        private bool _isExternalPlayer;
        private ICommand _showCookieManualCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the choices 1..max for concurrent downloads. It is rebuilt on the UI thread by
        /// InitMaximumDownloadCollectionAsync.
        /// </summary>
        public ObservableCollection<int> MaximumDownloadsCollection { get; } = new ObservableCollection<int>();

        public override string SubHeader => _translationService.Translate("Settings");

        public int MaximumDownloads
        {
            get => _maximumDownloads;
            set { Set(ref _maximumDownloads, value); }
        }

        public string DownloadPath
        {
            get => _downloadPath;
            set { Set(ref _downloadPath, value); }
        }

        public bool IsTempInDownloadFolder
        {
            get => _isTempInDownloadFolder;
            set { Set(ref _isTempInDownloadFolder, value); }
        }

        public bool HDQuality
        {
            get => _hdQuality;
            set { Set(ref _hdQuality, value); }

        }

        public bool IsSubfolders
        {
            get => _isSubfolders;
            set { Set(ref _isSubfolders, value); }
        }
        
        public bool IsPopup
        {
            get => _isPopup;
            set { Set(ref _isPopup, value); }
        }

        public bool IsWindowsStartup
        {
            get => _isWindowsStartup;
            set { Set(ref _isWindowsStartup, value); }
        }

        public bool MinimizeToTrayOnClose
        {
            get => _minimizeToTrayOnClose;
            set { Set(ref _minimizeToTrayOnClose, value); }
        }

        public CultureInfo SelectedCulture
        {
            get => _selectedCulture;
            set { Set(ref _selectedCulture, value); }
        }

        public UpdateModeEnum UpdateMode
        {
            get => _updateMode;
            set { Set(ref _updateMode, value); }
        }

        public bool IsDropboxConnected
        {
            get => _isDropboxConnected;
            set { Set(ref _isDropboxConnected, value); }
        }

        public bool IsGoogleDriveConnected
        {
            get => _isGoogleDriveConnected;
            set { Set(ref _isGoogleDriveConnected, value); }
        }

        public bool IsOneDriveConnected
        {
            get => _isOneDriveConnected;
            set { Set(ref _isOneDriveConnected, value); }
        }

        public bool IsSaveButtonVisible
        {
            get => _isSaveButtonVisible;
            set { Set(ref _isSaveButtonVisible, value); }
        }

        public bool IsSaveButtonEnabled
        {
            get => _isSaveButtonEnabled;
            set { Set(ref _isSaveButtonEnabled, value); }
        }

        public string UnsubscribeUrl
        {
            get => _unsubscribeUrl;
            set { Set(ref _unsubscribeUrl, value); }
        }

        public string UpdatePaymentUrl
        {
            get => _updatePaymentUrl;
            set { Set(ref _updatePaymentUrl, value); }
        }

        public bool ShowSubscriptionInfo
        {
            get => _showSubscriptionInfo;
            set { Set(ref _showSubscriptionInfo, value); }
        }

        public int CookiesCount
        {
            get => _cookiesCount;
            set { Set(ref _cookiesCount, value); }
        }

        public bool IsPlayNext
        {
            get => _isPlayNext;
            set { Set(ref _isPlayNext, value); }
        }

        public bool IsExternalPlayer
        {
            get => _isExternalPlayer;
            set { Set(ref _isExternalPlayer, value); }
        }

        #endregion

        #region Command properties

        public ICommand BrowseCommand => _browseCommand ?? (_browseCommand = new RelayCommand(OnBrowse));

        public ICommand ClearCloudsCommand =>
            _clearCloudsCommand ?? (_clearCloudsCommand = new RelayCommand(OnClearClouds));

        public ICommand SaveSettingsCommand =>
            _saveSettingsCommand ?? (_saveSettingsCommand = new AsyncRelayCommand(OnSaveSettingsAsync));

        public ICommand AddCookiesCommand =>
            _addCookiesCommand ?? (_addCookiesCommand = new RelayCommand(OnAddCookies));

        /// <summary>
        /// Can execute only while the last read cookie count is above zero, so clearing is
        /// unavailable when no cookies were counted.
        /// </summary>
        public ICommand ClearCookiesCommand => _clearCookiesCommand ??
                                               (_clearCookiesCommand =
                                                   new RelayCommand(OnClearCookies, () => _cookiesCount > 0));

        public ICommand ShowCookieManualCommand => _showCookieManualCommand ??
                                                   (_showCookieManualCommand = new RelayCommand(OnShowCookieManual));

        #endregion

        public SettingsViewModel(ILocalizationService localizationService, IAppSettingsProvider appSettingsProvider,
            IApplicationInfoProvider applicationInfoProvider, IMessenger messenger, IDispatcherHelper dispatcherHelper,
            IAmplitudeTracker amplitudeTracker, ITranslationService translationService,
            ILicensingService licensingService, IClock clock, IViewService viewService,
            ErrorViewModel.IFactory errorViewModelFactory, IDirectoryProvider directoryProvider,
            IAutoRunProvider autoRunProvider, ICookieProvider cookieProvider, IFileProvider fileProvider, IClientTracker clientTracker,
            IShellExecutor shellExecutor, ExceptionHandler exceptionHandler)
        {
            _localizationService = localizationService;
            _appSettingsProvider = appSettingsProvider;
            _applicationInfoProvider = applicationInfoProvider;
            _messenger = messenger;
            _dispatcherHelper = dispatcherHelper;
            _amplitudeTracker = amplitudeTracker;
            _translationService = translationService;
            _licensingService = licensingService;
            _clock = clock;
            _viewService = viewService;
            _errorViewModelFactory = errorViewModelFactory;
            _directoryProvider = directoryProvider;
            _autoRunProvider = autoRunProvider;
            _cookieProvider = cookieProvider;
            _fileProvider = fileProvider;
            _clientTracker = clientTracker;
            _shellExecutor = shellExecutor;
            _exceptionHandler = exceptionHandler;
            // These assignments run before OnPropertyChanged is attached, so they set the initial
            // state without triggering the save logic.
            IsSaveButtonVisible = true;
            IsSaveButtonEnabled = false;

            // The self-subscription drives the save button. The settings-saved subscription keeps
            // IsPopup in step with saves made anywhere. Cleanup removes both handlers.
            PropertyChanged += OnPropertyChanged;
            appSettingsProvider.AppSettingsSaved += OnAppSettingsSaved;
        }

        /// <summary>
        /// Grace calls this once it has filled the imported cloud clients, which loading reads.
        /// Loading runs on a pool thread so the credential checks don't block the caller; the
        /// property setters there therefore run off the UI thread.
        /// </summary>
        [Import]
        public void StartLoading()
        {
            _ = Task.Run(() => FillFromSettings(_appSettingsProvider.AppSettings));
        }

        /// <summary>
        /// Only the popup flag is refreshed. Because this is a property change, once loading is
        /// done it also shows and enables the save button.
        /// </summary>
        private void OnAppSettingsSaved(object sender, EventArgs e)
        {
            IsPopup = _appSettingsProvider.AppSettings.Common.IsShowPopups;
        }

        /// <summary>
        /// Uses a modal WinForms file dialog, and cancelling does nothing. A faulted file read
        /// returns silently with no dialog. Exceptions thrown while reading, adding or counting are
        /// shown as an error dialog with their message.
        /// </summary>
        private void OnAddCookies()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            try
            {
                var fileContents = _fileProvider.ReadAllText(openFileDialog.FileName);
                if (fileContents.IsFaulted)
                {
                    return;
                }

                _cookieProvider.AddCookies(fileContents.Value);
                _clientTracker.TrackCookies("CookiesAdd");
                // The count is read back from the provider rather than incremented, so it matches
                // what the provider holds after adding.
                CookiesCount = _cookieProvider.GetCookieCollection().Count;
            }
            catch (Exception exception)
            {
                var errorViewModel = _errorViewModelFactory.Create(exception.Message);
                _viewService.OpenDialog(errorViewModel);
            }
        }

        private void OnShowCookieManual()
        {
            // Opens the configured help link and records that it was opened from the settings
            // page.
            _shellExecutor.Execute(ConfigurationTokens.HowToUseCookiesUrl);
            _clientTracker.TrackCookies("CookiesHowTo", "settings");
        }

        private void OnClearCookies()
        {
            // The clear is tracked before the cookies are removed, and the count is then read back
            // from the provider.
            _clientTracker.TrackCookies("CookiesClear");
            _cookieProvider.ClearCookies();
            CookiesCount = _cookieProvider.GetCookieCollection().Count;
        }

        /// <summary>
        /// Ignores every change until loading is done. The two button properties are excluded
        /// because setting them here raises PropertyChanged again, which would otherwise re-enter
        /// this handler.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_isSettingsLoaded || e.PropertyName.IsEqualsIgnoreCase(nameof(IsSaveButtonEnabled))
                || e.PropertyName.IsEqualsIgnoreCase(nameof(IsSaveButtonVisible))) return;

            IsSaveButtonVisible = true;
            IsSaveButtonEnabled = true;
        }

        /// <summary>
        /// Plain values are copied first. Then each cloud credential check is awaited in turn.
        /// ConfigureAwait(false) keeps the continuations off the UI thread, so every later setter
        /// here also runs on a pool thread.
        /// </summary>
        private async Task FillFromSettings(IAppSettings settings)
        {
            DownloadPath = settings.Download.DownloadPath;
            IsTempInDownloadFolder = settings.Download.IsTempInDownloadFolder;
            HDQuality = settings.Download.IsHDQuality;
            IsSubfolders = settings.Download.UseSubfolders;
            IsPopup = settings.Common.IsShowPopups;
            IsWindowsStartup = settings.Common.IsWindowsStartup;
            SelectedCulture = settings.Common.Locale;
            UpdateMode = settings.Common.UpdateMode;
            MinimizeToTrayOnClose = settings.Common.MinimizeToTrayOnClose;
            IsPlayNext = settings.Player.IsPlayNext;
            IsExternalPlayer = settings.Player.IsExternalPlayer;

            IsDropboxConnected = await DropboxClient.CheckIsCredentialSavedAsync().ConfigureAwait(false);
            IsGoogleDriveConnected = await GoogleDriveClient.CheckIsCredentialSavedAsync().ConfigureAwait(false);
            IsOneDriveConnected = await OneDriveClient.CheckIsCredentialSavedAsync().ConfigureAwait(false);

            var licenseInfo = _licensingService.GetLicenseInfo();
            if (licenseInfo != null)
            {
                // Only the date parts are compared. A licence that ends on the current UTC day
                // still shows the subscription links, and both links must be non-blank.
                if (licenseInfo.LicenseUntilDate.Date >= _clock.UtcNow.Date && !licenseInfo.SubscriptionInfo.CancelUrl.IsNullOrWhiteSpace() &&
                    !licenseInfo.SubscriptionInfo.UpdateUrl.IsNullOrWhiteSpace())
                {
                    UnsubscribeUrl = licenseInfo.SubscriptionInfo.CancelUrl;
                    UpdatePaymentUrl = licenseInfo.SubscriptionInfo.UpdateUrl;
                    ShowSubscriptionInfo = true;
                }
            }

            await InitMaximumDownloadCollectionAsync().ConfigureAwait(false);

            // Like the other values set here, the count is filled in while _isSettingsLoaded is
            // still false, so it does not enable saving.
            CookiesCount = _cookieProvider.GetCookieCollection().Count;

            // The button state is reset before the flag is raised. This order keeps the load from
            // leaving the save button enabled.
            IsSaveButtonVisible = true;
            IsSaveButtonEnabled = false;
            _isSettingsLoaded = true;
        }

        /// <summary>
        /// The upper bound is the larger of the saved value and the licence default. For example,
        /// if the licensed default were 4 on an 8-core machine, maximumValue would be 8, and a
        /// saved value of 10 would give max 10 and choices 1..10. This keeps the saved value among
        /// the choices.
        /// </summary>
        private async Task InitMaximumDownloadCollectionAsync()
        {
            var maximumValue = _licensingService.GetIsLicensed()
                ? Math.Max(Environment.ProcessorCount,
                    ConfigurationTokens.MaxDownloadsWithLicenseInitialValue)
                : ConfigurationTokens.MaxDownloadsNoLicenseInitialValue;

            var max = Math.Max(_appSettingsProvider.AppSettings.Download.MaxDownloads,
                maximumValue);

            // The collection is bound to the view, so it is changed on the UI thread. The call is
            // awaited so that MaximumDownloads is assigned only after the list contains it.
            await _dispatcherHelper.RunAsync(() =>
            {
                MaximumDownloadsCollection.Clear();
                MaximumDownloadsCollection.AddRange(
                    Enumerable.Range(1, max));
            });
            MaximumDownloads = _appSettingsProvider.AppSettings.Download.MaxDownloads;
        }

        private async Task OnSaveSettingsAsync()
        {
            // An unwritable download folder stops the save before anything is written; the helper
            // has already queued the error dialog.
            if (!HasWritePermissionOnDirWithErrorWhenFalse(DownloadPath))
            {
                return;
            }

            try
            {
                _amplitudeTracker.UpdateLanguage();
                // Values are written straight into the shared AppSettings instance before Save is
                // called. If Save throws, that instance already holds the edited values.
                var settings = _appSettingsProvider.AppSettings;
                {
                    settings.Download.DownloadPath = DownloadPath;
                    settings.Download.IsTempInDownloadFolder = IsTempInDownloadFolder;
                    settings.Download.IsHDQuality = HDQuality;
                    settings.Download.UseSubfolders = IsSubfolders;
                    settings.Download.MaxDownloads = MaximumDownloads;
                    settings.Common.IsShowPopups = IsPopup;
                    settings.Common.IsWindowsStartup = IsWindowsStartup;
                    settings.Common.Locale = SelectedCulture;
                    settings.Common.UpdateMode = UpdateMode;
                    settings.Common.MinimizeToTrayOnClose = MinimizeToTrayOnClose;
                    settings.Player.IsPlayNext = IsPlayNext;
                    settings.Player.IsExternalPlayer = IsExternalPlayer;
                }

                _appSettingsProvider.Save();
                // Hidden after a successful save. Any later edit shows it again through
                // OnPropertyChanged.
                IsSaveButtonVisible = false;
                IsSaveButtonEnabled = false;
            }
            catch (Exception ex)
            {
                // A SaveSettingsException whose inner exception is a full disk shows that inner
                // exception to the user; any other failure shows the exception itself. The first
                // HandleException call tracks the original exception silently, and the second only
                // shows the dialog.
                var shownException = ex is SaveSettingsException && ex.InnerException != null &&
                                            ex.InnerException.IsDiskFull()
                    ? ex.InnerException
                    : ex;

                _exceptionHandler.HandleException(ex, ExceptionType.Unhandled, true, NotificationMode.Silent, TrackingMode.TrackException);
                _exceptionHandler.HandleException(shownException, ExceptionType.Unhandled, true, NotificationMode.Dialog, TrackingMode.NotTrackException);
                // Returning here skips auto-run, culture, cloud sign-outs and the close request,
                // so the page stays open with the save button still shown.
                return;
            }

            // Auto-run and culture are applied only after the settings were saved.
            SetupAutoRunApplication(IsWindowsStartup);
            _localizationService.TrySetCulture(SelectedCulture);

            // OneDrive sign-out is started through the dispatcher and then awaited outside it, and
            // any failure is ignored. The Google Drive and Dropbox sign-outs below are awaited
            // directly, without a catch.
            if (!IsOneDriveConnected)
            {
                try
                {
                    Task signOutTask = null;
                    await _dispatcherHelper.RunAsync(() =>
                    {
                        signOutTask = OneDriveClient.SignOutAsync();
                    });

                    if (signOutTask != null)
                    {
                        await signOutTask.ConfigureAwait(false);
                    }
                }
                catch
                {
                }
            }

            if (!IsGoogleDriveConnected)
            {
                await GoogleDriveClient.SignOutAsync().ConfigureAwait(false);
            }

            if (!IsDropboxConnected)
            {
                await DropboxClient.SignOutAsync().ConfigureAwait(false);
            }

            // The close request is posted to the UI thread, because the code may be running on a
            // pool thread after the awaits above.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => _messenger.Send(new RequestCloseMessage(this)));
        }

        private void SetupAutoRunApplication(bool enableFlag)
        {
            if (enableFlag)
            {
                // Auto-run is registered with the application's current location.
                _autoRunProvider.Enable(_applicationInfoProvider.GetLocation());
            }
            else
            {
                _autoRunProvider.Disable();
            }
        }

        private void OnBrowse()
        {
            // The dialog opens at the current download path. A folder that cannot be written shows
            // an error and leaves DownloadPath unchanged.
            var dialog = new System.Windows.Forms.FolderBrowserDialog
            {
                SelectedPath = DownloadPath
            };

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            if (!HasWritePermissionOnDirWithErrorWhenFalse(dialog.SelectedPath))
            {
                return;
            }

            DownloadPath = dialog.SelectedPath;
        }

        /// <summary>
        /// Only the flags are cleared here, and each change enables the save button. The actual
        /// sign-outs happen in OnSaveSettingsAsync, so nothing is signed out unless the user saves.
        /// </summary>
        private void OnClearClouds()
        {
            IsDropboxConnected = false;
            IsGoogleDriveConnected = false;
            IsOneDriveConnected = false;
        }

        /// <summary>
        /// On failure the error dialog is queued to the UI thread and false is returned at once;
        /// the caller does not wait for the dialog.
        /// </summary>
        private bool HasWritePermissionOnDirWithErrorWhenFalse(string directoryPath)
        {
            if (_directoryProvider.HasWritePermissionOnDir(directoryPath))
            {
                return true;
            }

            void OpenAccessDeniedDialog()
            {
                _viewService.OpenDialog(_errorViewModelFactory.Create($@"Access to the path: ""{directoryPath}"" is denied"));
            }

            _dispatcherHelper.CheckBeginInvokeOnUI(OpenAccessDeniedDialog);
            return false;
        }

        /// <summary>
        /// Removing the AppSettingsSaved handler drops the provider's reference to this view model,
        /// and removing the self-handler stops the save-button updates.
        /// </summary>
        public override void Cleanup()
        {
            PropertyChanged -= OnPropertyChanged;
            if (_appSettingsProvider != null)
            {
                _appSettingsProvider.AppSettingsSaved -= OnAppSettingsSaved;
            }

            base.Cleanup();
        }
    }
}
