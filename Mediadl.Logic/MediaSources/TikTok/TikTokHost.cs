/*
 * Describes TikTok links: vm and vt short links redirect, video, embed and v paths give a numeric
 * Video id, and a bare @user page gives a User id that keeps the @.
 */
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.TikTok
{
    public class TikTokHost : MediaSourceBase
    {
        public TikTokHost(IWebClientProvider webClientProvider)
            : base(webClientProvider, MediaSourceHostType.TikTok, @"tiktok\.com",
                (@"(?:vm|vt)\.tiktok\.com/(?<id>[\w-]+)", MediaSourceUrlCheckResult.RedirectedUrl),
                (@"tiktok\.com/(?:@[\w.-]+/video/|embed/(?:v2/)?|v/)(?<id>\d+)", MediaSourceUrlCheckResult.Video),
                (@"tiktok\.com/(?<id>@[\w.-]+)/?(?:[?#]|\s*$)", MediaSourceUrlCheckResult.User))
        {
        }
    }
}
