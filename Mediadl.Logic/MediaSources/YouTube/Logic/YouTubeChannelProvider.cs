using System;
using System.Threading.Tasks;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.YouTube.Logic
{
    // Network work: answered by the media service (next phase).
    public class YouTubeChannelProvider : IYouTubeChannelProvider
    {
        public Task<string> GetChannelTitleAsync(string id, string originUrl, MediaSourceUrlCheckResult mediaType) => throw new NotImplementedException();
    }
}
