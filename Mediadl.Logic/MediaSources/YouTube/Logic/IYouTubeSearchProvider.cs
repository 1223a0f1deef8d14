/*
 * Fetches YouTube search pages: the first for a query, then later ones from the continuation data
 * a previous page returned.
 */
using System.Threading.Tasks;
using Mediadl.MediaSources.YouTube.Models;

namespace Mediadl.MediaSources.YouTube.Logic
{
    public interface IYouTubeSearchProvider
    {
        Task<YouTubeSearchResult> GetSearchResultAsync(string encodedQuery);

        Task<YouTubeSearchResult> GetSearchNextResultAsync(YouTubeNextLinkRequestData next);
    }
}
