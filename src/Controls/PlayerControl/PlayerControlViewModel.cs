/*
 * Drives a media player view. Setting MediaTask stops playback and points PlaybackUri at the
 * task's file. For audio it looks for a cover in the file's ID3 tags first and, if there is none,
 * in a downloaded preview image. Play, pause, stop and seeking reach the view through
 * IPlayerService, while a 100 ms dispatcher timer copies the player's position into Position and
 * PositionTimeSpan. Volume changes are saved to app settings through a scheduler after a delay,
 * and Dispose writes one that is still pending. Window buttons call Action fields, and next or
 * previous requests go out as messenger messages.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MediaDownloader.Controls.PlayerPositionSlider;
using Mediadl.Analytics.Models;
using Mediadl.Framework;
using Mediadl.Framework.Logging;
using Mediadl.Framework.Scheduling;
using Mediadl.ID3Tags;
using Mediadl.ID3Tags.PreviewDownloader;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Messages;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Workflow.Models;
using Mediadl.Settings;
using DispatcherTimer = System.Windows.Threading.DispatcherTimer;
using Timer = System.Timers.Timer;

namespace MediaDownloader.Controls.PlayerControl
{
    public class PlayerControlViewModel : FlvtoViewModel<PlayerControl>, IDisposable
    {
        /// <summary>
        /// In full screen, how long the controls stay visible after the pointer leaves them.
        /// </summary>
        private static readonly TimeSpan HideOnControlLeaveDelay = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Delay between a volume change and writing it to the app settings.
        /// </summary>
        private static readonly TimeSpan SaveVolumeDelay = TimeSpan.FromSeconds(1);
        private readonly ID3TagsEditor _id3TagsEditor;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IPreviewDownloader _previewDownloader;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IMessenger _messenger;
        private readonly IScheduler<Action> _scheduler;
        private readonly IPlayerService _playerService;
        /// <summary>
        /// Polls the player position. Stop halts it; media opening and every seek start it again.
        /// </summary>
        private readonly DispatcherTimer _timer;

        /// <summary>
        /// Assigned from outside. Each is invoked with ?., so an unassigned one makes its command
        /// do nothing.
        /// </summary>
        public Action OnCloseButtonClicked;
        public Action OnMouseLeftButtonDoubleClicked;
        public Action OnMaximizeButtonClicked;
        public Action OnMinimizeButtonClicked;
        private MediaTaskDecoratorBase _mediaTask;
        private Uri _playbackUri;
        private BitmapImage _cover;

        private TimeSpan _durationTimeSpan;
        private TimeSpan _positionTimeSpan;

        private bool _isPlaying;
        private double _position;
        private double _duration;
        /// <summary>
        /// Volume used until something assigns another; every later change is saved through the
        /// scheduler.
        /// </summary>
        private double _volume = 0.3;

        private bool _isMuted;
        private bool _isControlVisible;
        private bool _isMaximizeButtonVisible = true;
        private bool _isVolumeButtonVisible = true;
        private bool _isCloseButtonVisible = true;
        private bool _isFullScreen;
        private bool _isLoopEnabled;
        /// <summary>
        /// Counts pointer enters and leaves. A delayed hide runs only if no such move happened
        /// after it was queued.
        /// </summary>
        private int _controlPointerMoves;
        private ICommand _closeCommand;
        private ICommand _mouseLeftButtonDownCommand;
        private ICommand _minimizeCommand;
        private ICommand _maximizeCommand;
        private ICommand _muteCommand;
        private ICommand _playCommand;
        private ICommand _pauseCommand;
        private ICommand _mediaEndedCommand;
        private ICommand _mediaOpenedCommand;
        private ICommand _mediaFailedCommand;
        private ICommand _mouseLeaveControlCommand;
        private ICommand _mouseEnterControlCommand;
        private ICommand _playNextCommand;
        private ICommand _playPreviousCommand;
        private ICommand _playerPositionChangedCommand;

        public bool IsControlVisible
        {
            get => _isControlVisible;
            set => Set(ref _isControlVisible, value);
        }

        public bool IsMaximizeButtonVisible
        {
            get => _isMaximizeButtonVisible;
            set => Set(ref _isMaximizeButtonVisible, value);
        }

        public bool IsVolumeButtonVisible
        {
            get => _isVolumeButtonVisible;
            set => Set(ref _isVolumeButtonVisible, value);
        }

        public bool IsCloseButtonVisible
        {
            get => _isCloseButtonVisible;
            set => Set(ref _isCloseButtonVisible, value);
        }

        public bool IsMuted
        {
            get => _isMuted;
            set => Set(ref _isMuted, value);
        }

        public MediaTaskDecoratorBase MediaTask
        {
            get => _mediaTask;
            set
            {
                // The field is set first, so it already holds the new task when OnSetMediaTask
                // runs and when a later preview result is compared against it.
                Set(ref _mediaTask, value);
                OnSetMediaTask(value);
            }
        }

        public Uri PlaybackUri
        {
            get => _playbackUri;
            set => Set(ref _playbackUri, value);
        }

        public BitmapImage Cover
        {
            get => _cover;
            set => Set(ref _cover, value);
        }

        public bool IsPlaying
        {
            get => _isPlaying;
            set => Set(ref _isPlaying, value);
        }

        public double Position
        {
            get => _position;
            set => Set(ref _position, value);
        }

        public TimeSpan PositionTimeSpan
        {
            get => _positionTimeSpan;
            set => Set(ref _positionTimeSpan, value);
        }

        public double Duration
        {
            get => _duration;
            set => Set(ref _duration, value);
        }

        public TimeSpan DurationTimeSpan
        {
            get => _durationTimeSpan;
            set => Set(ref _durationTimeSpan, value);
        }

        public double Volume
        {
            get => _volume;
            set
            {
                // Set returns false when the value is unchanged, so assigning the same volume
                // queues no save.
                if (Set(ref _volume, value))
                {
                    OnVolumeChanged();
                }
            }
        }

        public bool IsFullScreen
        {
            get => _isFullScreen;
            set => Set(ref _isFullScreen, value);
        }

        public bool IsLoopEnabled
        {
            get => _isLoopEnabled;
            set => Set(ref _isLoopEnabled, value);
        }

        public ICommand PlayNextCommand => _playNextCommand ?? (_playNextCommand = new RelayCommand(OnPlayNext));
        public ICommand PlayPreviousCommand => _playPreviousCommand ?? (_playPreviousCommand = new RelayCommand(OnPlayPrevious));
        public ICommand MuteCommand => _muteCommand ?? (_muteCommand = new RelayCommand(() => IsMuted = !IsMuted));
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(() => OnCloseButtonClicked?.Invoke()));
        public ICommand MouseLeftButtonDownCommand => _mouseLeftButtonDownCommand ?? (_mouseLeftButtonDownCommand = new RelayCommand<MouseButtonEventArgs>(OnMouseLeftButtonDownCommand));
        public ICommand MinimizeCommand => _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() => OnMinimizeButtonClicked?.Invoke()));
        public ICommand MaximizeCommand => _maximizeCommand ?? (_maximizeCommand = new RelayCommand(() => OnMaximizeButtonClicked?.Invoke()));
        public ICommand PlayCommand => _playCommand ?? (_playCommand = new RelayCommand(Play));
        public ICommand PauseCommand => _pauseCommand ?? (_pauseCommand = new RelayCommand(Pause));
        public ICommand MediaEndedCommand => _mediaEndedCommand ?? (_mediaEndedCommand = new RelayCommand(OnMediaEndedCommand));
        public ICommand MediaOpenedCommand => _mediaOpenedCommand ?? (_mediaOpenedCommand = new RelayCommand<RoutedEventArgs>(OnMediaOpenedCommand));
        public ICommand MediaFailedCommand => _mediaFailedCommand ?? (_mediaFailedCommand = new RelayCommand<ExceptionRoutedEventArgs>(OnMediaFailedCommand));
        public ICommand MouseLeaveControlCommand => _mouseLeaveControlCommand ?? (_mouseLeaveControlCommand = new RelayCommand(OnMouseLeaveControl));
        public ICommand MouseEnterControlCommand => _mouseEnterControlCommand ?? (_mouseEnterControlCommand = new RelayCommand(OnMouseEnterControl));
        public ICommand PlayerPositionChangedCommand => _playerPositionChangedCommand ?? (_playerPositionChangedCommand = new RelayCommand<PlayerPositionRoutedEventArgs>(OnPlayerPositionChanged));

        public PlayerControlViewModel(ID3TagsEditor id3TagsEditor, IExceptionHandler exceptionHandler, IPreviewDownloader previewDownloader, IDispatcherHelper dispatcherHelper, IAppSettingsProvider appSettingsProvider, IClock clock, IMessenger messenger)
        {
            _isControlVisible = false;

            _id3TagsEditor = id3TagsEditor;
            _exceptionHandler = exceptionHandler;
            _previewDownloader = previewDownloader;
            _dispatcherHelper = dispatcherHelper;
            _appSettingsProvider = appSettingsProvider;
            _messenger = messenger;
            // The view is used as the player service, so Play, Pause, Stop and seeking reach its
            // MediaElement.
            _playerService = TypedView;

            // Ticks every 100 ms on the UI dispatcher, so the tick handler reads the MediaElement
            // on the thread that owns it.
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(100), System.Windows.Threading.DispatcherPriority.Normal, TimerTickCallback, dispatcherHelper.UIDispatcher);

            _scheduler = new Scheduler<Action>(clock, new ConsoleLogger("PlayerControl"));
            // Each scheduled action runs through Scheduler_OnExpired once its delay expires.
            _scheduler.Expired += Scheduler_OnExpired;
        }

        private void OnPlayerPositionChanged(PlayerPositionRoutedEventArgs args) => SetPosition(args.Position);

        private void OnPlayNext()
        {
            if (MediaTask != null)
            {
                // The message carries the current task so its handler can find the neighbouring
                // one. With no task, nothing is sent.
                _messenger.Send(new RequestPlayNextMediaTaskMessage(MediaTask));
            }
        }

        private void OnPlayPrevious()
        {
            if (MediaTask != null)
            {
                _messenger.Send(new RequestPlayPreviousMediaTaskMessage(MediaTask));
            }
        }

        /// <summary>
        /// Runs the action that was scheduled, which in this class is always SaveVolume.
        /// </summary>
        private void Scheduler_OnExpired(object sender, EventArgs<Action> e) => e.Data.Invoke();

        private void OnMouseEnterControl()
        {
            // Supersedes a hide still pending from an earlier leave.
            _controlPointerMoves++;
            // Outside full screen the counter still moves, but the controls' visibility is left as
            // it is.
            if (!IsFullScreen) return;
            IsControlVisible = true;
        }

        /// <summary>
        /// Each real volume change queues a save one SaveVolumeDelay later.
        /// </summary>
        private void OnVolumeChanged() => _scheduler.Schedule(SaveVolume, SaveVolumeDelay);

        /// <summary>
        /// Writes the current Volume into the player settings and saves them. Dispose also calls
        /// this directly when a save is still queued.
        /// </summary>
        private void SaveVolume() => ActionHelper.SafeCall(() =>
        {
            _appSettingsProvider.AppSettings.Player.Volume = Volume;
            _appSettingsProvider.Save();
        });

        /// <summary>
        /// In full screen the controls hide two seconds after the pointer leaves, unless it enters
        /// or leaves again within that time.
        /// </summary>
        private void OnMouseLeaveControl()
        {
            if (!IsFullScreen) return;
            // Example: a leave makes the counter 5 and captures 5. An enter within two seconds
            // makes it 6, so when the delay ends 5 differs from 6 and the controls stay visible.
            var pointerMoves = ++_controlPointerMoves;
            Task.Run(async () =>
            {
                await Task.Delay(HideOnControlLeaveDelay).ConfigureAwait(false);
                if (pointerMoves == _controlPointerMoves)
                    IsControlVisible = false;
            });
        }

        private void OnSetMediaTask(MediaTaskDecoratorBase mediaTask)
        {
            // Stopping first halts the previous media and the position timer before the source
            // changes, even when the new task is null.
            Stop();

            // A null task, or one without a file path, leaves the player with no source and no
            // cover.
            if (mediaTask == null || mediaTask.FilePath.IsNullOrWhiteSpace())
            {
                PlaybackUri = null;
                Cover = null;
                return;
            }

            var path = mediaTask.FilePath;
            if (!File.Exists(path))
            {
                // When the file is missing, the player is left blank; the error is reported, and it
                // is not tracked.
                PlaybackUri = null;
                Cover = null;
                var exception = new FileNotFoundException($"Converted file doesn't exists: \n{path}");
                _exceptionHandler.HandleException(exception, ExceptionType.Error, trackingMode: TrackingMode.DoNotTrack);
                return;
            }

            PlaybackUri = new Uri(path);
            // Cleared before any lookup, so a cover from the previous task is never shown with
            // this one. Non-audio tasks stop here with no cover.
            Cover = null;

            if (!mediaTask.IsAudio) return;
            try
            {
                // Embedded ID3 art is tried first. A NotSupportedException from an unreadable tag
                // leaves Cover null, which leads to the preview download below.
                Cover = _id3TagsEditor.GetCoverImage(path);
            }
            catch (NotSupportedException)
            {
                // ignore invalid id3 format
            }

            if (Cover == null)
            {
                // With no embedded cover, the preview image is fetched off the UI thread, and it
                // is applied later only if this task is still the current one.
                Task.Run(() => UpdateMediaTaskPreviewAsync(mediaTask));
            }
        }

        private async Task UpdateMediaTaskPreviewAsync(MediaTaskDecoratorBase mediaTask)
        {
            // The download runs off the UI thread. The result carries either a stream in Value or
            // the error in Exception, and IsFaulted tells which.
            var tryPreview = await _previewDownloader.TryGetStreamAsync(mediaTask.PreviewUrl).ConfigureAwait(false);
            _dispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // The stream is disposed when this callback ends, whichever branch runs, including
                // the early return for an outdated task.
                using var previewStream = tryPreview.Value;
                // A cover that arrives after another task was set belongs to the previous one.
                if (mediaTask != _mediaTask)
                    return;

                if (!tryPreview.IsFaulted)
                {
                    try
                    {
                        var bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.StreamSource = tryPreview.Value;
                        // OnLoad reads the whole stream during EndInit, so the image stays usable
                        // after the stream is disposed at the end of this callback.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.EndInit();
                        // Freezing makes the bitmap immutable, so threads other than the one that
                        // built it can use it.
                        bitmapImage.Freeze();
                        Cover = bitmapImage;
                    }
                    catch (NotSupportedException)
                    {
                        // ignore invalid image format
                    }
                    catch (Exception exception)
                    {
                        // Errors other than format errors are reported in debug only and clear the
                        // cover.
                        _exceptionHandler.HandleException(exception, notificationMode: NotificationMode.OnlyDebug);
                        Cover = null;
                    }
                }
                else
                {
                    _exceptionHandler.HandleException(tryPreview.Exception, notificationMode: NotificationMode.OnlyDebug);
                    Cover = null;
                }
            });
        }

        public void Play()
        {
            IsPlaying = true;
            _playerService.Play();
        }

        public void Pause()
        {
            IsPlaying = false;
            _playerService.Pause();
        }

        public void Stop()
        {
            IsPlaying = false;
            _playerService.Stop();
            _timer.Stop();
        }

        public void SetPosition(double seconds)
        {
            // The timer is stopped during the seek so a tick cannot overwrite the new Position
            // with the player's older one. It is restarted afterwards even if playback is paused.
            _timer.Stop();
            Position = seconds;
            // Example: seconds 75 gives PositionTimeSpan 00:01:15.
            PositionTimeSpan = TimeSpan.FromSeconds(Position);
            _playerService.SetPosition(seconds);
            _timer.Start();
        }

        private void OnMouseLeftButtonDownCommand(MouseButtonEventArgs e)
        {
            // A double click first arrives as a single click, so it toggles play or pause once
            // before the double-click action runs.
            if (e.ClickCount == 2) OnMouseLeftButtonDoubleClicked?.Invoke();
            else if (IsPlaying)
            {
                Pause();
            }
            else
            {
                Play();
            }
        }

        private void OnMediaEndedCommand()
        {
            Stop();
            // Loop takes priority over the play-next setting. With neither, the player stays
            // stopped.
            if (IsLoopEnabled)
            {
                Play();
            }
            else if (_appSettingsProvider.AppSettings.Player.IsPlayNext)
            {
                OnPlayNext();
            }
        }

        private void OnMediaOpenedCommand(RoutedEventArgs e)
        {
            if (e.Source is MediaElement mediaElement)
            {
                // Some media report no natural duration. Then Duration and DurationTimeSpan keep
                // their previous values.
                if (mediaElement.NaturalDuration.HasTimeSpan)
                {
                    Duration = mediaElement.NaturalDuration.TimeSpan.TotalSeconds;
                    DurationTimeSpan = mediaElement.NaturalDuration.TimeSpan;
                }
            }

            // Position polling starts whether or not a duration was found.
            _timer.Start();
        }

        private void OnMediaFailedCommand(ExceptionRoutedEventArgs e)
        {
            // A FileNotFoundException from the media element is reported with a codec message
            // instead of its own. Other errors pass through unchanged.
            _exceptionHandler.HandleException(e.ErrorException is FileNotFoundException ? new Exception("Can't find codecs for this type of media.") : e.ErrorException);
        }

        private void TimerTickCallback(object sender, EventArgs e)
        {
            // Position follows the player on every tick, and PositionTimeSpan holds the same value
            // as a TimeSpan.
            Position = _playerService.GetPosition();
            PositionTimeSpan = TimeSpan.FromSeconds(Position);
        }

        /// <summary>
        /// Detaches the scheduler handler and saves a volume change still pending at that point
        /// now; the position timer stops.
        /// </summary>
        public void Dispose()
        {
            _scheduler.Expired -= Scheduler_OnExpired;
            // A nonzero count means a volume save is still queued, and SaveVolume is the only
            // action this class schedules, so the volume is written now rather than lost.
            if (_scheduler.Count > 0)
                SaveVolume();
            _timer.Stop();
        }
    }
}
