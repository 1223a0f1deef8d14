/*
 * Describes YouTube links with YoutubeUrlValidator's patterns, tried in the order video, playlist
 * page, channel, user, so a url that both the video and playlist patterns match counts as Video.
 */
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.YouTube
{
    public class YoutubeHost : MediaSourceBase
    {
        public YoutubeHost(IWebClientProvider webClientProvider)
            : base(webClientProvider, MediaSourceHostType.Youtube, YoutubeUrlValidator.HostPattern,
                (YoutubeUrlValidator.VideoPattern, MediaSourceUrlCheckResult.Video),
                (YoutubeUrlValidator.PlaylistPagePattern, MediaSourceUrlCheckResult.Playlist),
                (YoutubeUrlValidator.ChannelPattern, MediaSourceUrlCheckResult.Channel),
                (YoutubeUrlValidator.UserPattern, MediaSourceUrlCheckResult.User))
        {
        }
    }
}
