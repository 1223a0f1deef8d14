/*
 * Drives an inline media player panel: it listens on the messenger for play and stop requests,
 * shows or hides the panel, and forwards playback to a PlayerControlViewModel. When the user
 * maximizes, it stops listening, pauses the inline player and hands the current task, position,
 * volume, mute and loop state to a full-screen view model opened through the view service. Closing
 * the full-screen window closes the inline player too, while minimizing copies that state back and
 * resumes playing inline; both re-register the play/stop handlers. When the settings select an
 * external player, play requests only hide the panel and next/previous requests are ignored.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Analytics.Models;
using Mediadl.Framework;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Messages;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Workflow.Models;
using Mediadl.Settings;
using MediaDownloader.Controls.PlayerControl;
using MediaDownloader.Controls.PlayerFullScreen;
using MediaDownloader.Controls.PlayerPositionSlider;
using Mediadl.Logic.Dispatcher;

namespace MediaDownloader.Controls.VideoInfoControl
{
    public class VideoInfoControlViewModel : FlvtoViewModel<VideoInfoControl>, IDisposable
    {
        private readonly PlayerFullScreenControlViewModel.IFactory _playerFullScreenControlFactory;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IViewService _viewService;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IMessenger _messenger;
        private MediaTaskDecoratorBase _mediaTask;
        /// <summary>
        /// Holds the most recent full-screen view model; it is never reset to null here, only
        /// replaced by the next maximize.
        /// </summary>
        private PlayerFullScreenControlViewModel _fullScreenControlViewModel;
        private ICommand _muteCommand;
        private ICommand _playCommand;
        private ICommand _pauseCommand;
        private ICommand _playNextCommand;
        private ICommand _playerPositionChangedCommand;
        private ICommand _playPreviousCommand;
        private ICommand _fullScreenCommand;
        private ICommand _closeCommand;

        public MediaTaskDecoratorBase MediaTask
        {
            get { return _mediaTask; }
            set { Set(ref _mediaTask, value, false); }
        }

        public PlayerControlViewModel PlayerControl { get; }

        /// <summary>
        /// Each command is created on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand PlayNextCommand
        {
            get { return _playNextCommand ?? (_playNextCommand = new RelayCommand(OnPlayNext, false)); }
        }

        public ICommand PlayerPositionChangedCommand
        {
            get { return _playerPositionChangedCommand ?? (_playerPositionChangedCommand = new RelayCommand<PlayerPositionRoutedEventArgs>(OnPlayerPositionChanged, false)); }
        }

        public ICommand PlayPreviousCommand
        {
            get { return _playPreviousCommand ?? (_playPreviousCommand = new RelayCommand(OnPlayPrevious, false)); }
        }

        public ICommand MuteCommand
        {
            // Mute simply flips the player's IsMuted flag.
            get { return _muteCommand ?? (_muteCommand = new RelayCommand(() => PlayerControl.IsMuted = !PlayerControl.IsMuted, false)); }
        }

        public ICommand PlayCommand
        {
            get { return _playCommand ?? (_playCommand = new RelayCommand(OnPlay, false)); }
        }

        public ICommand PauseCommand
        {
            get { return _pauseCommand ?? (_pauseCommand = new RelayCommand(OnPause, false)); }
        }

        public ICommand FullScreenCommand
        {
            get { return _fullScreenCommand ?? (_fullScreenCommand = new RelayCommand(OnMaximize, false)); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(OnClose, false)); }
        }

        public VideoInfoControlViewModel(IExceptionHandler exceptionHandler, 
                                         PlayerControlViewModel playerControl,
                                         PlayerFullScreenControlViewModel.IFactory playerFullScreenControlFactory,
                                         IMessenger messenger,
                                         IViewService viewService,
                                         IAppSettingsProvider appSettingsProvider,
                                         IDispatcherHelper dispatcherHelper)
        {
            _exceptionHandler = exceptionHandler;
            _viewService = viewService;
            _appSettingsProvider = appSettingsProvider;
            _dispatcherHelper = dispatcherHelper;
            PlayerControl = playerControl;
            // The initial volume comes from saved player settings, before any task is loaded.
            PlayerControl.Volume = appSettingsProvider.AppSettings.Player.Volume;
            // The player's close and maximize buttons and a double click on it reach the same
            // handlers as CloseCommand and FullScreenCommand.
            PlayerControl.OnCloseButtonClicked += OnClose;
            PlayerControl.OnMaximizeButtonClicked += OnMaximize;
            PlayerControl.OnMouseLeftButtonDoubleClicked += OnMaximize;
            _playerFullScreenControlFactory = playerFullScreenControlFactory;
            _messenger = messenger;
            // The panel starts hidden; it is only shown by a play request while the inline player
            // is in use.
            TypedView.Visibility = Visibility.Collapsed;
            RegisterPlayStopMessages();
        }

        private void OnClose()
        {
            // Playback is stopped and the task cleared before the panel is collapsed; the collapse
            // goes through the dispatcher helper so it runs on the UI thread.
            PlayerControl.Stop();
            MediaTask = null;
            _dispatcherHelper.CheckBeginInvokeOnUI(() => TypedView.Visibility = Visibility.Collapsed);
        }

        private void OnPlayerPositionChanged(PlayerPositionRoutedEventArgs args)
        {
            PlayerControl.SetPosition(args.Position);
        }

        private void OnPlayNext()
        {
            // Nothing is sent with no task loaded or with an external player selected; the request
            // only carries the current task, and choosing the neighbouring task is left to the
            // message's handler.
            if (MediaTask == null || _appSettingsProvider.AppSettings.Player.IsExternalPlayer)
                return;

            _messenger.Send(new RequestPlayNextMediaTaskMessage(MediaTask));
        }

        private void OnPlayPrevious()
        {
            if (MediaTask == null || _appSettingsProvider.AppSettings.Player.IsExternalPlayer)
                return;

            _messenger.Send(new RequestPlayPreviousMediaTaskMessage(MediaTask));
        }

        private void OnPlay()
        {
            PlayerControl.PlayCommand.Execute(null);
        }

        private void OnPause()
        {
            PlayerControl.PauseCommand.Execute(null);
        }

        private void Play(MediaTaskDecoratorBase mediaTask)
        {
            // Loads and starts a task inline. Null tasks and tasks whose CanPlay is false are
            // skipped silently; a missing file is reported as a non-critical, track-only error,
            // and any other failure as critical with tracking and notification. MediaTask is
            // assigned only after the file check passes, so a failed request leaves the previous
            // task in place.
            if (_appSettingsProvider.AppSettings.Player.IsExternalPlayer)
                return;
            try
            {
                if (mediaTask == null)
                    return;
                if (!mediaTask.CanPlay())
                    return;
                if (!File.Exists(mediaTask.FilePath))
                    throw new FileNotFoundException("Converted file doesn't exists: \n" + mediaTask.FilePath);
                MediaTask = mediaTask;
                PlayerControl.MediaTask = mediaTask;
                PlayerControl.Play();
            }
            catch (FileNotFoundException exc)
            {
                _exceptionHandler.HandleException(exc, ExceptionType.NonCritical, true, NotificationMode.Never, TrackingMode.OnlyTrack);
            }
            catch (Exception ex)
            {
                _exceptionHandler.HandleException(ex, ExceptionType.Critical, true, NotificationMode.Never, TrackingMode.TrackAndNotify);
            }
        }

        private void OnRequestPlayVideo(RequestPlayMediaTaskMessage message)
        {
            // With an external player, a play request only hides the inline panel.
            if (_appSettingsProvider.AppSettings.Player.IsExternalPlayer)
            {
                _dispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (TypedView.IsVisible)
                        TypedView.Visibility = Visibility.Collapsed;
                });
                return;
            }

            // Showing the panel and starting playback both run inside the UI-thread callback, so
            // the panel is visible before Play is called.
            _dispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (!TypedView.IsVisible)
                    TypedView.Visibility = Visibility.Visible;
                Play(message.MediaTask);
            });
        }

        private void OnRequestStopVideo(RequestStopPlaybackMediaTaskMessage message)
        {
            // A stop request without a task stops whatever is playing; one with a task stops only
            // when its file path matches the current task's, so stopping a different item leaves
            // this player running.
            if (message.MediaTask == null || message.MediaTask.FilePath == MediaTask?.FilePath)
            {
                PlayerControl.Stop();
                MediaTask = null;
            }
        }

        private void OnMaximize()
        {
            // Play/stop messages are unregistered first so requests arriving during full screen
            // don't reach the inline player; the close and minimize handlers register them again.
            UnregisterPlayStopMessages();
            PlayerControl.Pause();
            // Any earlier full-screen instance is closed, detached and disposed before a new one
            // is built, so it cannot call back into this view model.
            DisposeFullScreenControlViewModelBeforeCreate();
            // The full-screen view model starts from the inline player's current task, position,
            // volume, mute and loop state.
            _fullScreenControlViewModel = _playerFullScreenControlFactory.Create(MediaTask, PlayerControl.Position, PlayerControl.Volume, 
                PlayerControl.IsMuted, PlayerControl.IsLoopEnabled);
            _viewService.OpenWindow(_fullScreenControlViewModel);
            _fullScreenControlViewModel.OnPlayerFullScreenControlClosed += OnPlayerFullScreenControlClosed;
            _fullScreenControlViewModel.OnPlayerFullScreenControlMinimized += OnPlayerFullScreenControlMinimized;
        }

        private void DisposeFullScreenControlViewModelBeforeCreate()
        {
            if (_fullScreenControlViewModel == null)
                return;

            ActionHelper.SafeCall(() =>
            {
                _fullScreenControlViewModel.Close();
                _fullScreenControlViewModel.OnPlayerFullScreenControlClosed -= OnPlayerFullScreenControlClosed;
                _fullScreenControlViewModel.OnPlayerFullScreenControlMinimized -= OnPlayerFullScreenControlMinimized;
                _fullScreenControlViewModel.Dispose();
            });
        }

        private void OnPlayerFullScreenControlClosed()
        {
            // Closing full screen ends playback altogether: message handling is restored and the
            // inline player is closed as well.
            RegisterPlayStopMessages();
            OnClose();
            _fullScreenControlViewModel.Dispose();
        }

        private void OnPlayerFullScreenControlMinimized()
        {
            RegisterPlayStopMessages();
            // Minimizing hands playback back to the inline player: task, duration, position and
            // audio settings are copied from the full-screen player before inline playback
            // resumes.
            MediaTask = _fullScreenControlViewModel.PlayerControl.MediaTask;
            PlayerControl.MediaTask = _fullScreenControlViewModel.PlayerControl.MediaTask;
            PlayerControl.Duration = _fullScreenControlViewModel.PlayerControl.Duration;
            PlayerControl.DurationTimeSpan = _fullScreenControlViewModel.PlayerControl.DurationTimeSpan;
            PlayerControl.SetPosition(_fullScreenControlViewModel.PlayerControl.Position);

            PlayerControl.Volume = _fullScreenControlViewModel.PlayerControl.Volume;
            PlayerControl.IsMuted = _fullScreenControlViewModel.PlayerControl.IsMuted;
            PlayerControl.IsLoopEnabled = _fullScreenControlViewModel.PlayerControl.IsLoopEnabled;
            PlayerControl.Play();
            // The disposed instance stays in the field until the next maximize replaces it.
            _fullScreenControlViewModel.Dispose();
        }

        private void RegisterPlayStopMessages()
        {
            // Registration is keyed on this instance, which is what lets
            // UnregisterPlayStopMessages and Dispose remove it again.
            _messenger.Register<RequestPlayMediaTaskMessage>(this, OnRequestPlayVideo, false);
            _messenger.Register<RequestStopPlaybackMediaTaskMessage>(this, OnRequestStopVideo, false);
        }
        
        private void UnregisterPlayStopMessages()
        {
            _messenger.Unregister<RequestPlayMediaTaskMessage>(this);
            _messenger.Unregister<RequestStopPlaybackMediaTaskMessage>(this);
        }

        public void Dispose()
        {
            // Removes every message registration held for this instance, including the play/stop
            // handlers.
            _messenger.Unregister(this);
        }
    }
}
