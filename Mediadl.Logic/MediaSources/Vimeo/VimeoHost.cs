using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.Vimeo
{
    public class VimeoHost : MediaSourceBase
    {
        public VimeoHost()
            : base(MediaSourceHostType.Vimeo, @"vimeo\.com",
                (@"vimeo\.com/(?:video/|channels/[\w-]+/|groups/[\w-]+/videos/)?(?<id>\d+)(?![\w-])", MediaSourceUrlCheckResult.Video))
        {
        }
    }
}
