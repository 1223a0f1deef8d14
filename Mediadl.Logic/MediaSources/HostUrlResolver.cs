/*
 * Finds the host for a url by asking each host in a fixed order, YouTube first and TikTok last,
 * and returning the first that claims it. A null or blank url gives null without asking any host.
 */
using System.Linq;

namespace Mediadl.MediaSources
{
    public class HostUrlResolver : IHostUrlResolver
    {
        private readonly IMediaSource[] _hosts;

        public HostUrlResolver(IMediaSource youtube, IMediaSource vimeo, IMediaSource dailymotion, IMediaSource soundcloud,
            IMediaSource instagram, IMediaSource facebook, IMediaSource tikTok)
        {
            _hosts = new[] { youtube, vimeo, dailymotion, soundcloud, instagram, facebook, tikTok };
        }

        public IMediaSource GetHostByUrl(string url) =>
            string.IsNullOrWhiteSpace(url) ? null : _hosts.FirstOrDefault(h => h.IsHostUrl(url));
    }
}
