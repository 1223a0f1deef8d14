/*
 * A purchase window, owned by the main window, is driven by this view model. It shows the free
 * downloads left, a language flag and an embedded SubscribeViewModel, and it listens on the
 * messenger for lock and unlock messages aimed at BuyInAppDialog. A lock message stores the
 * sender's cancellation source and starts a background wait loop that runs inside the busy
 * tracker's scope. An unlock message clears IsBusy and, when the licensing service reports a
 * license, sets the dialog result to true. Closing the window cancels any stored source and runs
 * Cleanup, which detaches the handlers and registrations the constructor added.
 */
using MediaDownloader.Controls.Subscribe;
using MediaDownloader.Controls.Subscribe.Messages;
using MediaDownloader.Controls.Subscribe.Models;
using MahApps.Metro.Controls;
using Mediadl.Framework;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Download;
using Mediadl.Logic.InApps;
using Mediadl.Logic.Localization;
using Mediadl.Logic.MainWindowProvider;
using Mediadl.Logic.ViewModels;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Apis;
using Mediadl.Common;
using Mediadl.Analytics.Providers;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace MediaDownloader.Dialogs.BuyInAppDialog
{
    /// <summary>
    /// Interaction logic for BuyInAppDialog.xaml
    /// </summary>
    public partial class BuyInAppDialog : MetroWindow
    {
        public BuyInAppDialog()
        {
            InitializeComponent();
        }
    }

    public class BuyInAppViewModel : FlvtoViewModel<BuyInAppDialog>
    {
        public interface IFactory
        {
            /// <summary>
            /// The suffix is passed on to SubscribeViewModel's factory together with the
            /// BuyInAppDialog lock target.
            /// </summary>
            BuyInAppViewModel Create(string dialogNameSuffix);
        }

        private readonly IDownloadParameters _downloadParameters;
        private readonly ExecutionTracker _executionTracker;
        private readonly ITranslationService _translationService;
        private readonly IMessenger _messenger;
        private readonly ILicensingService _licensingService;
        private readonly IDispatcherHelper _dispatcherHelper;
        private bool _isBusy;
        private bool _isEnglishLanguage;
        private int _conversionsLeft;
        /// <summary>
        /// Holds the source from the latest lock message; it stays null until one arrives, which is
        /// what disables CancelSubscribeCommand.
        /// </summary>
        private CancellationTokenSource _cts = null;
        /// <summary>
        /// Interval between passes of the polling loop in WaitSubscription.
        /// </summary>
        private static readonly TimeSpan WaitDelayTimeSpan = TimeSpan.FromMilliseconds(200);

        private ICommand _cancelSubscribeCommand;
        private ICommand _closeCommand;

        public override string SubHeader
        {
            get { return _translationService.Translate("Subscribe"); }
        }

        public SubscribeViewModel SubscribeViewModel { get; private set; }
        public bool IsBusy
        {
            get { return _isBusy; }
            set { Set(ref _isBusy, value); }
        }
        public bool IsEnglishLanguage
        {
            get { return _isEnglishLanguage; }
            set { Set(ref _isEnglishLanguage, value); }
        }

        public static string PaymentInformationUrl { get; } = ConfigurationTokens.PaymentInfoUrl;

        public int ConversionsLeft
        {
            get { return _conversionsLeft; }
            set { Set(ref _conversionsLeft, value); }
        }

        public ICommand CancelSubscribeCommand
        {
            get
            {
                // Executing cancels the stored source; can-execute is true only once a lock
                // message has supplied one.
                return _cancelSubscribeCommand ??
                       (_cancelSubscribeCommand = new RelayCommand(() => _cts?.Cancel(), () => _cts!=null));
            }
        }

        /// <summary>
        /// Closing the view raises Closed, which leads to cancellation and Cleanup in
        /// TypedViewOnClosed.
        /// </summary>
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(() => TypedView.Close()));

        public BuyInAppViewModel(IDownloadParameters downloadParameters, ITranslationService translationService, IMainWindowProvider mainWindowProvider,
            SubscribeViewModel.IFactory subscribeViewModelFactory, IMessenger messenger, ILicensingService licensingService,
            IDispatcherHelper dispatcherHelper, string dialogNameSuffix = null)
        {
            _downloadParameters = downloadParameters;
            _translationService = translationService;
            _messenger = messenger;
            _licensingService = licensingService;
            _dispatcherHelper = dispatcherHelper;
            SubscribeViewModel = subscribeViewModelFactory.Create(dialogNameSuffix, SubscribeLockTarget.BuyInAppDialog);
            // The tracker is given callbacks that set IsBusy true and false; WaitSubscription runs
            // inside its TrackExecution scope.
            _executionTracker = new ExecutionTracker(() => IsBusy = true, () => IsBusy = false);
            // Removed again in Cleanup; without that, the download parameters would keep calling
            // into this instance.
            _downloadParameters.FreeDownloadsLeftChanged += InstanceFreeDownloadsLeftChanged;
            // Seeds the count, because the event only reports later changes.
            ConversionsLeft = _downloadParameters.FreeDownloadsLeft;
            TypedView.Closed += TypedViewOnClosed;
            TypedView.Owner = mainWindowProvider.MainWindow;
            var currentCulture = _translationService.GetCulture();
            // True when the culture's two-letter code is "en", compared ignoring case.
            IsEnglishLanguage = currentCulture.TwoLetterISOLanguageName.IsEqualsIgnoreCase("en");
            // Both registrations are dropped together by _messenger.Unregister(this) in Cleanup.
            messenger.Register<SubscribeRequestLockMessage>(this, OnSubscribeLockMessage);
            messenger.Register<SubscribeRequestUnlockMessage>(this, OnSubscribeUnlockMessage);
        }

        private void OnSubscribeUnlockMessage(SubscribeRequestUnlockMessage message)
        {
            // Every registrant receives these messages, so those for other lock targets are
            // ignored.
            if (message.SubscribeLockTarget != SubscribeLockTarget.BuyInAppDialog) return;
            IsBusy = false;
            // Without a license the window stays open, only with busy cleared.
            if (_licensingService.GetIsLicensed())
            {
                // Marshalled to the UI thread because window properties must be set there; setting
                // DialogResult closes a window shown with ShowDialog.
                _dispatcherHelper.CheckBeginInvokeOnUI(() => ActionHelper.SafeCall(() => TypedView.DialogResult = true));
            }
        }

        private void TypedViewOnClosed(object sender, EventArgs eventArgs)
        {
            // Cancelling ends the WaitSubscription loop so it does not keep polling after the
            // window is gone.
            _cts?.Cancel();
            Cleanup();
        }

        private void OnSubscribeLockMessage(SubscribeRequestLockMessage subscribeRequestLockMessage)
        {
            if (subscribeRequestLockMessage.SubscribeLockTarget == SubscribeLockTarget.BuyInAppDialog)
            {
                // The stored source both enables the cancel command and is polled by
                // WaitSubscription.
                _cts = subscribeRequestLockMessage.Cts;
                // Runs on a thread-pool thread and is not awaited, so the message handler returns
                // at once.
                Task.Run(WaitSubscription);
            }
        }

        private async Task WaitSubscription()
        {
            using (_executionTracker.TrackExecution())
            {
                // Nothing here sets _cts back to null, so the loop ends through the cancellation
                // check below; with 200 ms passes, a cancel is seen within about one interval.
                while (_cts!=null)
                {
                    if (_cts.IsCancellationRequested) return;
                    await Task.Delay(WaitDelayTimeSpan).ConfigureAwait(false);
                }
            }
        }
        private void InstanceFreeDownloadsLeftChanged(object sender, EventArgs e)
        {
            ConversionsLeft = _downloadParameters.FreeDownloadsLeft;
        }

        public override void Cleanup()
        {
            // The child view model is cleaned and released before this instance unhooks its own
            // handlers.
            SubscribeViewModel?.Cleanup();
            SubscribeViewModel = null;
            TypedView.Closed -= TypedViewOnClosed;
            _downloadParameters.FreeDownloadsLeftChanged -= InstanceFreeDownloadsLeftChanged;
            _messenger.Unregister(this);
            base.Cleanup();
        }


    }
}
