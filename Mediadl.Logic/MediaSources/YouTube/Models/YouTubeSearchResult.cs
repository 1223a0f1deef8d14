using System.Collections.Generic;

namespace Mediadl.MediaSources.YouTube.Models
{
    /// <summary>
    /// One page of search results; NextLinkData is null on the last page.
    /// </summary>
    public class YouTubeSearchResult
    {
        public YouTubeSearchResult(IReadOnlyCollection<YouTubeSearchResultItem> items, YouTubeNextLinkRequestData nextLinkData)
        {
            Items = items;
            NextLinkData = nextLinkData;
        }

        public IReadOnlyCollection<YouTubeSearchResultItem> Items { get; }
        public YouTubeNextLinkRequestData NextLinkData { get; }
    }
}
