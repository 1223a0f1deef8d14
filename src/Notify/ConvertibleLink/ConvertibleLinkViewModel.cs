/*
 * Backs a popup that offers to convert a detected media link to an audio or video format. The
 * constructor takes the URL check result, seeds the HD, popup and format settings, and subscribes
 * to the hide scheduler and to view visibility. For playlists, channels and users it fetches a
 * title on a pool thread, while plain videos show their title at once. The convert commands hide
 * the popup, then either open a purchase dialog or track the click and start the download; mouse
 * enter reschedules hiding. Hiding the view triggers Cleanup, which detaches the handlers and
 * disposes the scheduler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.YouTube;
using Mediadl.MediaSources.YouTube.Logic;
using MediaDownloader.Notify.Logic;
using Mediadl.Common;
using Mediadl.Convert.Models;
using Mediadl.Framework;
using Mediadl.Framework.Scheduling;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Download;
using Mediadl.Logic.UrlChecker;
using Mediadl.Logic.VideoDownloader;
using Mediadl.Logic.ViewModels;
using Mediadl.Settings;

namespace MediaDownloader.Notify.ConvertibleLink
{
    public class ConvertibleLinkViewModel : FlvtoViewModel<ConvertibleLinkPopup>
    {
        /// <summary>
        /// Shared by every instance and exposed through AudioFormats; the constructor preselects
        /// Audio from this list.
        /// </summary>
        private static readonly IReadOnlyCollection<ConversionFormat> SupportedAudioFormats = new[] { ConversionFormat.Mp3, ConversionFormat.Audio };
        private static readonly IReadOnlyCollection<ConversionFormat> SupportedVideoFormats = new[] { ConversionFormat.VideoMp4 };
        private readonly VideoUrlCheckResult _checkResult;
        private readonly NotifyViewModel _notifyViewModel;
        private readonly IClientTracker _clientTracker;
        private readonly IVideoDownloader _videoDownloader;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IDispatcherHelper _dispatcherHelper;
        /// <summary>
        /// Its Expired event carries the scheduled action, which OnHideSchedulerExpired invokes;
        /// ResetCloseTimer schedules Hide through it.
        /// </summary>
        private readonly IScheduler<Action> _hideScheduler;
        private readonly IYouTubePlaylistProvider _youTubePlaylistProvider;
        private readonly IDownloadParameters _downloadParameters;
        private readonly IViewService _viewService;
        private readonly IYouTubeChannelProvider _youTubeChannelProvider;
        private bool _isHdEnabled;
        private bool _isShowPopups;
        private bool _isShownTitle;
        private string _title;
        private ConversionFormat _selectedAudioFormat;
        private ConversionFormat _selectedVideoFormat;
        private ICommand _closeCommand;
        private ICommand _mouseEnterCommand;
        private ICommand _convertAudioCommand;
        private ICommand _convertVideoCommand;
        private MediaSourceHostType _hostType;

        public MediaSourceUrlCheckResult MediaType
        {
            get { return _checkResult.MediaType; }
        }

        public string PreviewSource
        {
            get { return _checkResult.MediaInfo?.PreviewSource; }
        }

        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        public MediaSourceHostType HostType
        {
            get { return _hostType; }
            set { Set(ref _hostType, value); }
        }

        public bool IsShownTitle
        {
            get { return _isShownTitle; }
            set { Set(ref _isShownTitle, value); }
        }

        public bool IsHdEnabled
        {
            get { return _isHdEnabled; }
            set { Set(ref _isHdEnabled, value); }
        }

        public bool IsShowPopups
        {
            get { return _isShowPopups; }
            set
            {
                // Set returns false for an unchanged value, so settings are saved only on a real
                // change; the constructor writes the field directly and so never saves.
                if (!Set(ref _isShowPopups, value)) return;
                SaveShowPopupsSettings(value);
            }
        }

        public IReadOnlyCollection<ConversionFormat> AudioFormats
        {
            get { return SupportedAudioFormats; }
        }

        public ConversionFormat SelectedAudioFormat
        {
            get { return _selectedAudioFormat; }
            set { Set(ref _selectedAudioFormat, value); }
        }

        public IReadOnlyCollection<ConversionFormat> VideoFormats
        {
            get { return SupportedVideoFormats; }
        }

        public ConversionFormat SelectedVideoFormat
        {
            get { return _selectedVideoFormat; }
            set { Set(ref _selectedVideoFormat, value); }
        }

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(Hide));

        /// <summary>
        /// The lambda reads SelectedAudioFormat when the command runs, so the latest choice is
        /// used; the command itself is created once and cached.
        /// </summary>
        public ICommand ConvertAudioCommand => _convertAudioCommand ?? (_convertAudioCommand = new RelayCommand(() => OnConvert(SelectedAudioFormat)));

        public ICommand ConvertVideoCommand => _convertVideoCommand ?? (_convertVideoCommand = new RelayCommand(() => OnConvert(SelectedVideoFormat)));

        public ICommand MouseEnterCommand => _mouseEnterCommand ?? (_mouseEnterCommand = new RelayCommand(ResetCloseTimer));

        public ConvertibleLinkViewModel(
            VideoUrlCheckResult checkResult,
            NotifyViewModel notifyViewModel,
            IClientTracker clientTracker,
            IVideoDownloader videoDownloader,
            IDownloadSettings downloadSettings,
            IAppSettingsProvider appSettingsProvider,
            IDispatcherHelper dispatcherHelper,
            IScheduler<Action> hideScheduler,
            IYouTubePlaylistProvider youTubePlaylistProvider,
            IDownloadParameters downloadParameters,
            IViewService viewService,
            IYouTubeChannelProvider youTubeChannelProvider)
        {
            _checkResult = checkResult;
            _notifyViewModel = notifyViewModel;
            _clientTracker = clientTracker;
            _videoDownloader = videoDownloader;
            _appSettingsProvider = appSettingsProvider;
            _dispatcherHelper = dispatcherHelper;
            _hideScheduler = hideScheduler;
            _youTubePlaylistProvider = youTubePlaylistProvider;
            _downloadParameters = downloadParameters;
            _viewService = viewService;
            _youTubeChannelProvider = youTubeChannelProvider;
            // Fields are assigned directly, so construction raises no change notifications and
            // does not re-save the popup setting.
            _isHdEnabled = downloadSettings.IsHDQuality;
            _isShowPopups = appSettingsProvider.AppSettings.Common.IsShowPopups;
            _selectedAudioFormat = ConversionFormat.Audio;
            _selectedVideoFormat = ConversionFormat.VideoMp4;
            _title = _checkResult.MediaInfo?.Title;
            _hideScheduler.Expired += OnHideSchedulerExpired;
            // Other media types leave IsShownTitle false, so no title is shown.
            switch (checkResult.MediaType)
            {
                case MediaSourceUrlCheckResult.YouTubePlaylist:
                    // Not awaited: the constructor returns at once, and Title and IsShownTitle
                    // change later from a pool thread, or not at all when no title is found.
                    Task.Run(GetPlaylistTitleAsync);
                    break;
                case MediaSourceUrlCheckResult.YouTubeChannel:
                case MediaSourceUrlCheckResult.YouTubeUser:
                    Task.Run(GetChannelTitleAsync);
                    break;
                case MediaSourceUrlCheckResult.Video:
                    IsShownTitle = true;
                    break;
            }

            HostType = checkResult.HostType;
            TypedView.IsVisibleChanged += OnIsVisibleChanged;
        }

        private void SaveShowPopupsSettings(bool isShowPopups)
        {
            try
            {
                // The value goes into the in-memory settings before Save; any exception from
                // either step is swallowed, so the setter never throws.
                _appSettingsProvider.AppSettings.Common.IsShowPopups = isShowPopups;
                _appSettingsProvider.Save();
            }
            catch
            {
                //ignored
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            // NewValue is a boxed bool; the pattern matches only false, so showing the popup does
            // nothing here.
            if (eventArgs.NewValue is false)
            {
                Cleanup();
            }
        }

        private async Task GetChannelTitleAsync()
        {
            // The user id is tried only when the channel lookup returns null; a blank result from
            // either ends the method with the title unchanged.
            var id = YoutubeUrlValidator.GetChannelIdFromUrl(_checkResult.OriginUrl)
                     ?? YoutubeUrlValidator.GetUserIdFromUrl(_checkResult.OriginUrl);

            if (id.IsNullOrWhiteSpace())
                return;

            var channelTitle = await _youTubeChannelProvider
                .GetChannelTitleAsync(id, _checkResult.OriginUrl, _checkResult.MediaType).ConfigureAwait(false);

            if (channelTitle.IsNullOrWhiteSpace())
                return;

            Title = channelTitle;
            IsShownTitle = true;
        }

        private async Task GetPlaylistTitleAsync()
        {
            var playlistId = YoutubeUrlValidator.GetPlaylistIdFromUrl(_checkResult.OriginUrl);
            var playlistTitle = await _youTubePlaylistProvider.GetYouTubePlaylistTitleAsync(playlistId)
                .ConfigureAwait(false);

            // A blank or null title keeps the check-result title and leaves IsShownTitle false.
            if (playlistTitle.IsNullOrWhiteSpace())
                return;

            Title = playlistTitle;
            IsShownTitle = true;
        }

        private void OnConvert(ConversionFormat format)
        {
            // The popup closes before either branch, so it disappears even when the purchase
            // dialog opens instead.
            Hide();
            // When this flag is set, no usage is tracked and no download starts.
            if (_downloadParameters.IsSpeedFaked)
            {
                _viewService.OpenDialog<Dialogs.BuyInAppDialog.BuyInAppViewModel>();
                return;
            }
            _clientTracker.TrackUsage("popup_conv_click", format.ToString());
            // Uses the HD flag as it is at click time; the returned task is not awaited, so the
            // popup does not wait for entity creation.
            _videoDownloader.CreateEntitiesFromUrlAsync(_checkResult.OriginUrl, format, IsHdEnabled);
        }

        private void OnHideSchedulerExpired(object sender, EventArgs<Action> e)
        {
            e.Data();
        }

        private void Hide()
        {
            // Collapsing the view turns its IsVisible false, which raises IsVisibleChanged and so
            // runs Cleanup.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => View.Visibility = Visibility.Collapsed);
        }

        private void ResetCloseTimer()
        {
            // Each mouse enter schedules Hide after
            // ConfigurationTokens.ClipboardCheckBaloonTimeout and resets the notify view model's
            // timer through the dispatcher helper.
            _hideScheduler.Schedule(Hide, ConfigurationTokens.ClipboardCheckBaloonTimeout);
            _dispatcherHelper.CheckBeginInvokeOnUI(() => _notifyViewModel.ResetTimer());
        }

        public override void Cleanup()
        {
            // Both handlers are detached before the scheduler is disposed, so a late Expired or
            // visibility change no longer reaches this instance; disposal happens only when the
            // scheduler implements IDisposable.
            TypedView.IsVisibleChanged -= OnIsVisibleChanged;
            _hideScheduler.Expired -= OnHideSchedulerExpired;
            (_hideScheduler as IDisposable)?.Dispose();
            base.Cleanup();
        }

        /// <summary>
        /// Create takes only the per-popup values; every other constructor dependency has to be
        /// supplied by the implementation.
        /// </summary>
        public interface IFactory
        {
            ConvertibleLinkViewModel Create(VideoUrlCheckResult checkResult, NotifyViewModel notifyViewModel);
        }
    }
}
