/*
 * Describes Vimeo links: a numeric id after vimeo.com, video/, channels/name/ or
 * groups/name/videos/ is a Video, and vimeo.com/123abc matches nothing.
 */
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.Vimeo
{
    public class VimeoHost : MediaSourceBase
    {
        public VimeoHost(IWebClientProvider webClientProvider)
            : base(webClientProvider, MediaSourceHostType.Vimeo, @"vimeo\.com",
                (@"vimeo\.com/(?:video/|channels/[\w-]+/|groups/[\w-]+/videos/)?(?<id>\d+)(?![\w-])", MediaSourceUrlCheckResult.Video))
        {
        }
    }
}
