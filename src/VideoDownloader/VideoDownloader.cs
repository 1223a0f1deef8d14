/*
 * Turns a pasted URL into queued media download tasks. The host is resolved first, and a
 * redirecting URL is followed once. YouTube single videos and all URLs from other hosts go
 * straight to `DownloadDirect`. YouTube playlists, channels and users open a convert dialog on the
 * UI dispatcher and queue whatever the user selects there. TikTok accepts only single videos.
 * Every failure ends in one of the catch blocks, which report it through analytics and/or the
 * exception handler instead of propagating to the caller. `DownloadDirect` reuses an existing task
 * for the same media ID, format and quality when that task can be resumed or retried.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mediadl.Analytics;
using Mediadl.Analytics.Models;
using Mediadl.Convert.Models;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.VideoDownloader;
using Mediadl.Logic.Workflow;
using Mediadl.Logic.Workflow.Exceptions;
using Mediadl.Logic.Workflow.Models;
using Mediadl.MediaSources;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Exceptions;
using Mediadl.MediaSources.HttpProvider;
using Mediadl.MediaSources.Models;
using Mediadl.MediaSources.TikTok;
using Mediadl.MediaSources.YouTube;
using MediaDownloader.Controls.FormatSelector;
using MediaDownloader.Dialogs.ConvertDialog;
using MediaDownloader.Dialogs.YoutubeDisabledDialog.Exceptions;

namespace MediaDownloader.VideoDownloader
{
    public class VideoDownloader : IVideoDownloader
    {
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IViewService _viewService;
        private readonly ConvertViewModel.IFactory _convertViewModelFactory;
        private readonly IAnalyticsTracker _analyticsTracker;
        private readonly IHostUrlResolver _hostUrlResolver;
        private readonly IMediaTaskProvider _mediaTaskProvider;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly ICookieProvider _cookieProvider;

        public VideoDownloader(
            IExceptionHandler exceptionHandler,
            IViewService viewService,
            ConvertViewModel.IFactory convertViewModelFactory,
            IAnalyticsTracker analyticsTracker,
            IHostUrlResolver hostUrlResolver,
            IMediaTaskProvider mediaTaskProvider,
            IDispatcherHelper dispatcherHelper,
            ICookieProvider cookieProvider)
        {
            _exceptionHandler = exceptionHandler;
            _viewService = viewService;
            _convertViewModelFactory = convertViewModelFactory;
            _analyticsTracker = analyticsTracker;
            _hostUrlResolver = hostUrlResolver;
            _mediaTaskProvider = mediaTaskProvider;
            _dispatcherHelper = dispatcherHelper;
            _cookieProvider = cookieProvider;
        }

        /// <summary>
        /// Blocks the calling thread until the async version finishes. Errors are normally handled
        /// inside that method, so they are not rethrown here.
        /// </summary>
        public void CreateEntitiesFromUrl(
            string url,
            ConversionFormat format,
            bool isHDQuality)
        {
            CreateEntitiesFromUrlAsync(
                    url,
                    format,
                    isHDQuality)
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
        }

        public async Task CreateEntitiesFromUrlAsync(
            string url,
            ConversionFormat format,
            bool isHDQuality)
        {
            try
            {
                // A null or empty URL returns silently, with no notification or analytics event.
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }

                var host = _hostUrlResolver.GetHostByUrl(url);

                // Thrown exceptions are caught by the first handler below, which sends an "error"
                // event and then shows a notification.
                if (host == null)
                    throw new VideoHostNotResolvedException(url);

                var hostType = host.GetType();
                var checkUrlResult = host.CheckUrl(url);

                // Only one redirect is followed. If the redirected URL checks as `RedirectedUrl`
                // again, the YouTube and TikTok branches reject it. Other hosts download it
                // anyway, because their path ignores the check result.
                if(checkUrlResult == MediaSourceUrlCheckResult.RedirectedUrl)
                {
                    var redirectedUrl = await host.GetRedirectedUrlAsync(url).ConfigureAwait(false);

                    if(redirectedUrl.IsNullOrWhiteSpace())
                        throw new VideoHostNotResolvedException(url);

                    url = redirectedUrl;
                    checkUrlResult = host.CheckUrl(redirectedUrl);
                }

                // This is an exact type comparison, so a subclass of `YoutubeHost` would take the
                // generic path at the end.
                if (hostType == typeof(YoutubeHost))
                {
                    switch (checkUrlResult)
                    {
                        case MediaSourceUrlCheckResult.Video:
                            await DownloadDirect(
                                    host,
                                    url,
                                    isHDQuality,
                                    format)
                                .ConfigureAwait(false);
                            break;

                        case MediaSourceUrlCheckResult.Playlist:
                        case MediaSourceUrlCheckResult.Channel:
                        case MediaSourceUrlCheckResult.User:
                            // Channel and user URLs share one path; this flag only drives the
                            // "Liked videos" check and the analytics label.
                            var isPlaylist = checkUrlResult == MediaSourceUrlCheckResult.Playlist;
                            Exception dispatcherException = null;
                            // Starts empty so that a cancelled dialog leaves nothing to queue.
                            IReadOnlyCollection<MediaSourceInfo> mediaSourceInfos = new MediaSourceInfo[0];
                            var formatAfterDialog = format;
                            // These stay at their defaults unless the user confirms the dialog; in
                            // that case the dialog's choices overwrite them.
                            var isHdAfterDialog = false;

                            if (isPlaylist)
                            {
                                var playlistId = YoutubeUrlValidator.GetPlaylistIdFromUrl(url);

                                // The "LL" playlist ID is matched case-insensitively and is
                                // rejected unless cookies for youtube.com are present. A null ID
                                // passes through.
                                if (playlistId?.IsEqualsIgnoreCase("LL") == true && !_cookieProvider.IsContainCookiesWithDomain("youtube.com"))
                                {
                                    throw new YoutubePlaylistException(
                                        url,
                                        new Exception("YouTube \"Liked videos\" playlist require cookie settings"));
                                }
                            }

                            // The dialog must run on the UI dispatcher. The lambda writes its
                            // results into the captured locals above. Any exception is stored
                            // instead of thrown, so it reaches this method's own catch blocks
                            // after the await.
                            await _dispatcherHelper.RunAsync(
                                () =>
                                {
                                    try
                                    {
                                        var viewModel = _convertViewModelFactory.Create(
                                            url.AsArray(),
                                            format,
                                            isHDQuality);
                                        var dialogResult = _viewService.OpenDialog(viewModel);

                                        // A `bool?` result of false or null both count as
                                        // cancellation.
                                        if (dialogResult != true)
                                        {
                                            return;
                                        }

                                        mediaSourceInfos = viewModel.GetMediaSourceInfo();

                                        var mediaSourceType = isPlaylist ? "playlist" : "channel/user";
                                        var totalCount = viewModel.TotalTrackCount;
                                        var selectedCount = viewModel.SelectedTrackCount;
                                        // The event names embed the format passed in by the
                                        // caller, not the one chosen in the dialog. For example,
                                        // format Mp3 gives "addedPlaylistSize_Mp3" with the total
                                        // count and "added_Mp3" with the selected count.
                                        _analyticsTracker.SendEvent(
                                            "Download",
                                            $"addedPlaylistSize_{format}",
                                            mediaSourceType,
                                            totalCount);

                                        _analyticsTracker.SendEvent(
                                            "Download",
                                            $"added_{format}",
                                            mediaSourceType,
                                            selectedCount);

                                        // The format and HD choice from the dialog replace the
                                        // caller's values for every item queued below.
                                        var formatSelector = viewModel.FormatSelectorViewModel;
                                        formatAfterDialog = formatSelector.SelectedFormat;
                                        isHdAfterDialog = formatSelector.IsHDQuality;
                                    }
                                    catch (Exception e)
                                    {
                                        dispatcherException = e;
                                    }
                                });

                            if (dispatcherException != null)
                            {
                                throw dispatcherException;
                            }

                            // Items are added one at a time in the dialog's order. A failure stops
                            // the loop and leaves earlier items queued.
                            foreach (var mediaSourceInfo in mediaSourceInfos)
                            {
                                await _mediaTaskProvider.AddAsync(
                                        mediaSourceInfo,
                                        formatAfterDialog,
                                        isHdAfterDialog)
                                    .ConfigureAwait(false);
                            }
                            break;

                        // `RedirectedUrl` can only appear here if the redirect target itself
                        // redirected again.
                        case MediaSourceUrlCheckResult.Unknown:
                        case MediaSourceUrlCheckResult.RedirectedUrl:
                            throw new VideoHostNotResolvedException(url);
                        default:
                            // Reached only for a check-result value with no case above.
                            throw new ArgumentOutOfRangeException();
                    }

                    return;
                }

                if (hostType == typeof(TikTokHost))
                {
                    // TikTok supports single videos only; every other recognised result is
                    // reported as an unresolved host.
                    switch (checkUrlResult)
                    {
                        case MediaSourceUrlCheckResult.Video:
                            await DownloadDirect(
                                    host,
                                    url,
                                    isHDQuality,
                                    format)
                                .ConfigureAwait(false);
                            break;

                        case MediaSourceUrlCheckResult.Unknown:
                        case MediaSourceUrlCheckResult.Playlist:
                        case MediaSourceUrlCheckResult.Channel:
                        case MediaSourceUrlCheckResult.User:
                        case MediaSourceUrlCheckResult.Music:
                        case MediaSourceUrlCheckResult.RedirectedUrl:
                            throw new VideoHostNotResolvedException(url);
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    return;
                }

                // Unlike YouTube and TikTok, this path does not look at `checkUrlResult`, so even
                // an `Unknown` URL is passed to the host.
                await DownloadDirect(
                        host,
                        url,
                        isHDQuality,
                        format)
                    .ConfigureAwait(false);
            }
            catch (VideoHostNotResolvedException ex)
            {
                // The analytics event is awaited before the notification is shown.
                await _analyticsTracker.SendEventAsync("error", ex.Message, ex.Details.Url).ConfigureAwait(false);
                _exceptionHandler.HandleException(ex, ExceptionType.Notification);
            }
            catch (YoutubePlaylistException ex)
            {
                await _analyticsTracker.SendEventAsync("error", ex.Message, ex.Details.Url).ConfigureAwait(false);
                _exceptionHandler.HandleException(ex, ExceptionType.Notification);
            }
            catch (Exception ex)
            {
                // Duplicate-item errors, including the one thrown by `DownloadDirect`, are tracked
                // as issues with an explicit notification mode. Every other exception uses the
                // handler's defaults.
                if (ex is ItemExistException || ex is DownloadItemAlreadyExistException)
                    _exceptionHandler.HandleException(ex, ExceptionType.Notification, true, NotificationMode.Notification, TrackingMode.Issue);
                else
                    _exceptionHandler.HandleException(ex, ExceptionType.Notification, true);
            }
        }

        /// <summary>
        /// Fetches the media metadata, builds a `MediaSourceInfo` of type `Video`, then either
        /// queues a new task or revives a matching one. Resume is preferred over retry. A task that
        /// can do neither throws.
        /// </summary>
        private async Task DownloadDirect(
            IMediaSource host,
            string url,
            bool hd,
            ConversionFormat format)
        {
            // The metadata fetch comes before the duplicate check, so a network failure surfaces
            // even when a matching task already exists.
            var sourceMediaInfo = await host.GetSourceMediaInfoAsync(url).ConfigureAwait(false);
            var mediaSourceId = host.GetIdFromUrl(url);
            var mediaSourceInfo = new MediaSourceInfo(
                mediaSourceId,
                sourceMediaInfo.Title,
                sourceMediaInfo.Uploader,
                sourceMediaInfo.Duration,
                sourceMediaInfo.PreviewSource,
                sourceMediaInfo.Url,
                MediaSourceType.Video,
                null);
            // Matching is keyed on media ID, format and HD flag together, so the same video in
            // another format or quality becomes a separate new task.
            var existTask = await _mediaTaskProvider.GetTaskByMediaId(
                    mediaSourceId,
                    format,
                    hd)
                .ConfigureAwait(false);

            if (existTask == null)
            {
                await _mediaTaskProvider.AddAsync(
                        mediaSourceInfo,
                        format,
                        hd)
                    .ConfigureAwait(false);
            }
            else if (existTask.CanResume())
            {
                existTask.Resume();
            }
            else if (existTask.CanRetry())
            {
                existTask.Retry();
            }
            else
            {
                // Caught by the general handler in `CreateEntitiesFromUrlAsync`, which reports it
                // as a duplicate-item issue.
                throw new DownloadItemAlreadyExistException();
            }
        }
    }
}
