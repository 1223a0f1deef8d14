/*
 * Facebook host built on MediaSourceBase, with a domain pattern for facebook.com, fb.com and
 * fb.watch. Short fb.watch links and share links are marked as redirecting, so the url checker
 * follows them first. Watch, video.php, reel and page video links with a numeric id count as
 * videos.
 */
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.Facebook
{
    public class FacebookHost : MediaSourceBase
    {
        public FacebookHost(IWebClientProvider webClientProvider)
            : base(webClientProvider, MediaSourceHostType.Facebook, @"(?:facebook\.com|fb\.com|fb\.watch)",
                (@"(?:fb\.watch/|facebook\.com/share/[rv]/)(?<id>[\w-]+)", MediaSourceUrlCheckResult.RedirectedUrl),
                (@"(?:facebook|fb)\.com/(?:watch/?\?(?:[^#]*&)?v=|video\.php\?(?:[^#]*&)?v=|reel/|[\w.-]+/videos/(?:[\w.-]+/)?)(?<id>\d+)",
                    MediaSourceUrlCheckResult.Video))
        {
        }
    }
}
