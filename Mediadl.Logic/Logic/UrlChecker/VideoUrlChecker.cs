/*
 * Decides whether a piece of text is a link the program can convert and, if so, describes it. The
 * resolver picks the first host that claims the url, and that host classifies it. A redirecting
 * link is followed once and its target classified again. For YouTube, the playlist, channel and
 * user kinds are renamed to their YouTube values, and only videos, music or those YouTube kinds
 * pass. Media info is fetched for videos alone, and a host that does not know the item yields null
 * rather than an exception.
 */
using System.Threading.Tasks;
using Mediadl.MediaSources;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Exceptions;
using Mediadl.MediaSources.Models;

namespace Mediadl.Logic.UrlChecker
{
    public class VideoUrlChecker : IVideoUrlChecker
    {
        private readonly IHostUrlResolver _hostUrlResolver;

        public VideoUrlChecker(IHostUrlResolver hostUrlResolver)
        {
            _hostUrlResolver = hostUrlResolver;
        }

        public async Task<VideoUrlCheckResult> CheckUrlAsync(string url)
        {
            var host = _hostUrlResolver.GetHostByUrl(url);
            if (host == null)
                return null;

            // Later steps use mediaUrl, but the result keeps the url as given, so the caller gets
            // back the link it passed in.
            var mediaUrl = url;
            var mediaType = host.CheckUrl(url);
            if (mediaType == MediaSourceUrlCheckResult.RedirectedUrl)
            {
                mediaUrl = await host.GetRedirectedUrlAsync(url).ConfigureAwait(false);
                // An empty redirect target becomes Unknown. A target that redirects again stays
                // RedirectedUrl. The convertibility test rejects both.
                mediaType = string.IsNullOrWhiteSpace(mediaUrl) ? MediaSourceUrlCheckResult.Unknown : host.CheckUrl(mediaUrl);
            }

            if (host.HostType == MediaSourceHostType.Youtube)
            {
                switch (mediaType)
                {
                    case MediaSourceUrlCheckResult.Playlist:
                        mediaType = MediaSourceUrlCheckResult.YouTubePlaylist;
                        break;
                    case MediaSourceUrlCheckResult.Channel:
                        mediaType = MediaSourceUrlCheckResult.YouTubeChannel;
                        break;
                    case MediaSourceUrlCheckResult.User:
                        mediaType = MediaSourceUrlCheckResult.YouTubeUser;
                        break;
                }
            }

            // Playlists, channels and users are offered for YouTube only, as only it can list them.
            var isConvertible = mediaType == MediaSourceUrlCheckResult.Video || mediaType == MediaSourceUrlCheckResult.Music
                || host.HostType == MediaSourceHostType.Youtube && mediaType != MediaSourceUrlCheckResult.Unknown && mediaType != MediaSourceUrlCheckResult.RedirectedUrl;
            if (!isConvertible)
                return null;

            SourceMediaInfo mediaInfo = null;
            try
            {
                // Music and the YouTube list kinds leave mediaInfo null; only a video gets its
                // info fetched, from the redirected url when there was one.
                if (mediaType == MediaSourceUrlCheckResult.Video)
                    mediaInfo = await host.GetSourceMediaInfoAsync(mediaUrl).ConfigureAwait(false);
            }
            catch (VideoHostNotResolvedException)
            {
                return null; // the host does not know the item: nothing to convert
            }

            return new VideoUrlCheckResult(url, host.HostType, mediaType, mediaInfo);
        }
    }
}
