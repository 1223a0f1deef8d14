/*
 * Sets up the main window's view model: the constructor fills five menu entries, registers the
 * lock and unlock handlers with the messenger, hooks the window's Closing and the frame's
 * Navigated events, and only then hands the frame to the navigation service and opens the first
 * page. Lock messages aimed at other targets are dropped, so only main-window checkouts set
 * IsLocked and store the cancellation source that CancelSubscribeCommand cancels. The three
 * commands are created on first read and reused afterwards.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Logic.Navigation;
using Mediadl.Logic.Shutdown;
using Mediadl.Logic.ViewModels;
using Mediadl.Settings;
using MediaDownloader.Controls.Subscribe.Messages;
using MediaDownloader.Controls.Subscribe.Models;
using MediaDownloader.Controls.VideoInfoControl;
using MediaDownloader.Models;
using MediaDownloader.Pages.Download;
using MediaDownloader.Pages.License;
using MediaDownloader.Pages.MyFiles;
using MediaDownloader.Pages.Referral;
using MediaDownloader.Pages.Settings;
using MediaDownloader.Properties;

namespace MediaDownloader.MainWindow
{
    /// <summary>
    /// The main window's view model. Its frame shows the pages through the navigation service,
    /// starting with the download page; the menu opens the others, the player panel sits below.
    /// A checkout started from the window locks it until the unlock message. Closing the window
    /// hides it to the tray, or ends the program when MinimizeToTrayOnClose is off.
    /// </summary>
    public class MainViewModel : FlvtoViewModel<MainWindow>
    {
        private readonly INavigationServiceEx _navigationService;
        /// <summary>
        /// Token source from the latest lock message aimed at the main window;
        /// CancelSubscribeCommand cancels it, and it stays null until the first such message.
        /// </summary>
        private CancellationTokenSource _subscribeCts;
        private bool _isLocked;
        private ICommand _navigateCommand;
        private ICommand _goBackCommand;
        private ICommand _cancelSubscribeCommand;

        public MainViewModel(INavigationServiceEx navigationService, VideoInfoControlViewModel videoInfoControlViewModel,
            IMessenger messenger, ICommonSettings commonSettings, IShutdownProvider shutdownProvider)
        {
            _navigationService = navigationService;
            VideoInfoControlViewModel = videoInfoControlViewModel;
            MenuItems = new[]
            {
                new BaseMenuViewModel { Name = Resources.Download, ViewModelType = typeof(DownloadViewModel) },
                new BaseMenuViewModel { Name = Resources.MyFiles, ViewModelType = typeof(MyFilesViewModel) },
                new BaseMenuViewModel { Name = Resources.Settings, ViewModelType = typeof(SettingsViewModel) },
                new BaseMenuViewModel { Name = Resources.License, ViewModelType = typeof(LicenseViewModel) },
                new BaseMenuViewModel { Name = Resources.ReferralTitle, ViewModelType = typeof(ReferralViewModel) }
            };
            // Both handlers check SubscribeLockTarget, so lock and unlock messages meant for other
            // targets leave this window untouched.
            messenger.Register<SubscribeRequestLockMessage>(this, OnSubscribeLock);
            messenger.Register<SubscribeRequestUnlockMessage>(this, OnSubscribeUnlock);
            // The app ends only by an explicit shutdown (App.xaml), as it lives on in the tray.
            TypedView.Closing += (s, e) =>
            {
                // The setting is read at each close, so a change to it applies to the next close
                // without a restart.
                if (!commonSettings.MinimizeToTrayOnClose)
                {
                    shutdownProvider.Shutdown(0);
                    return;
                }

                // Cancelling the close keeps the window object alive; Hide only takes it off
                // screen, so it can be shown again later.
                e.Cancel = true;
                TypedView.Hide();
            };
            // SubHeader is computed from whatever the frame holds, so it must be raised on every
            // navigation; the handler is attached before the first Navigate below, so the download
            // page's sub-header is raised too.
            TypedView._frame.Navigated += (s, e) => RaisePropertyChanged(nameof(SubHeader));
            // The service must know the frame before any Navigate call, so this precedes opening
            // the first page.
            navigationService.Initialize(TypedView._frame);
            navigationService.Navigate(typeof(DownloadViewModel), null);
        }

        public IReadOnlyList<BaseMenuViewModel> MenuItems { get; }

        public VideoInfoControlViewModel VideoInfoControlViewModel { get; }

        /// <summary>
        /// Null when the frame's content is not a FrameworkElement or its DataContext is not an
        /// IViewModel.
        /// </summary>
        public override string SubHeader => ((TypedView._frame.Content as FrameworkElement)?.DataContext as IViewModel)?.SubHeader;

        public bool IsLocked
        {
            get => _isLocked;
            private set => Set(ref _isLocked, value);
        }

        /// <summary>
        /// Each menu entry carries the view model type and parameters that are passed to the
        /// navigation service unchanged.
        /// </summary>
        public ICommand NavigateCommand => _navigateCommand ?? (_navigateCommand =
            new RelayCommand<BaseMenuViewModel>(item => _navigationService.Navigate(item.ViewModelType, item.Parameters)));

        public ICommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(() => _navigationService.GoBack()));

        public ICommand CancelSubscribeCommand => _cancelSubscribeCommand ?? (_cancelSubscribeCommand = new RelayCommand(() => _subscribeCts?.Cancel()));

        private void OnSubscribeLock(SubscribeRequestLockMessage message)
        {
            if (message.SubscribeLockTarget != SubscribeLockTarget.MainWindow)
                return;
            // A later lock message replaces the stored source, so cancel reaches only the most
            // recent checkout.
            _subscribeCts = message.Cts;
            IsLocked = true;
        }

        private void OnSubscribeUnlock(SubscribeRequestUnlockMessage message)
        {
            // Unlocking clears only the flag; the stored token source is kept until the next lock
            // replaces it.
            if (message.SubscribeLockTarget == SubscribeLockTarget.MainWindow)
                IsLocked = false;
        }
    }
}
