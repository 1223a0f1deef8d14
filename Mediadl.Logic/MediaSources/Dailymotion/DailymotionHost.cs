/*
 * Dailymotion host. It gives MediaSourceBase a domain pattern for dailymotion.com and dai.ly, plus
 * one video pattern whose id is an x followed by digits or lowercase letters.
 */
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.Dailymotion
{
    public class DailymotionHost : MediaSourceBase
    {
        public DailymotionHost(IWebClientProvider webClientProvider)
            : base(webClientProvider, MediaSourceHostType.Dailymotion, @"(?:dailymotion\.com|dai\.ly)",
                (@"(?:dailymotion\.com/(?:embed/)?video/|dai\.ly/)(?<id>x[0-9a-z]+)", MediaSourceUrlCheckResult.Video))
        {
        }
    }
}
