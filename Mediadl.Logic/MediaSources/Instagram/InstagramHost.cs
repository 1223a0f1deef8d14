/*
 * Describes Instagram links: any instagram.com url is on this host, and p, reel, reels or tv
 * paths, optionally after a user segment, give a Video id.
 */
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.Instagram
{
    public class InstagramHost : MediaSourceBase
    {
        public InstagramHost(IWebClientProvider webClientProvider)
            : base(webClientProvider, MediaSourceHostType.Instagram, @"instagram\.com",
                (@"instagram\.com/(?:[\w.]+/)?(?:p|reels?|tv)/(?<id>[\w-]+)", MediaSourceUrlCheckResult.Video))
        {
        }
    }
}
