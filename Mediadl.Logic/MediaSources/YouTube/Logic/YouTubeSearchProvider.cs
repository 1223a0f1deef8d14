using System;
using System.Threading.Tasks;
using Mediadl.MediaSources.YouTube.Models;

namespace Mediadl.MediaSources.YouTube.Logic
{
    // Network work: answered by the media service (next phase).
    public class YouTubeSearchProvider : IYouTubeSearchProvider
    {
        public Task<YouTubeSearchResult> GetSearchResultAsync(string encodedQuery) => throw new NotImplementedException();

        public Task<YouTubeSearchResult> GetSearchNextResultAsync(YouTubeNextLinkRequestData next) => throw new NotImplementedException();
    }
}
