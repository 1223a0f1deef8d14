/*
 * Describes SoundCloud links: on.soundcloud.com short links are resolved by redirect, and
 * artist/track paths are tracks whose id keeps both segments.
 */
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.Soundcloud
{
    public class SoundcloudHost : MediaSourceBase
    {
        /// <summary>
        /// For example, soundcloud.com/artist/song gives the id artist/song, which GetServicePath
        /// escapes to artist%2Fsong in the service path.
        /// </summary>
        public SoundcloudHost(IWebClientProvider webClientProvider)
            : base(webClientProvider, MediaSourceHostType.Soundcloud, @"soundcloud\.com",
                (@"on\.soundcloud\.com/(?<id>[\w-]+)", MediaSourceUrlCheckResult.RedirectedUrl),
                // artist/track; the artist's own pages (sets, likes...) are not tracks
                (@"soundcloud\.com/(?<id>[\w-]+/(?!(?:sets|likes|tracks|albums|reposts|followers|following)(?:[/?#]|\s*$))[\w-]+)(?:[/?#]|\s*$)",
                    MediaSourceUrlCheckResult.Video))
        {
        }
    }
}
