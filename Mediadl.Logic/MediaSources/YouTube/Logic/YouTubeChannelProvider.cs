/*
 * Reads a YouTube channel's title by asking the media service at media/youtube/{id}/channel and
 * taking the title field of its JSON answer.
 */
using System.Threading.Tasks;
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;
using Newtonsoft.Json.Linq;

namespace Mediadl.MediaSources.YouTube.Logic
{
    public class YouTubeChannelProvider : IYouTubeChannelProvider
    {
        private readonly IWebClientProvider _webClientProvider;

        public YouTubeChannelProvider(IWebClientProvider webClientProvider)
        {
            _webClientProvider = webClientProvider;
        }

        // A user page is answered as its channel, so the id alone finds it.
        public async Task<string> GetChannelTitleAsync(string id, string originUrl, MediaSourceUrlCheckResult mediaType)
        {
            var channel = await MediaSourceBase.GetOrNullAsync(_webClientProvider, MediaSourceBase.GetServicePath(MediaSourceHostType.Youtube, id, "channel"))
                .ConfigureAwait(false);
            // A 404 comes back from GetOrNullAsync as null and is returned as null; a missing
            // title field also casts to null, while other HTTP failures reach the caller.
            return channel == null ? null : (string)JObject.Parse(channel)["title"];
        }
    }
}
