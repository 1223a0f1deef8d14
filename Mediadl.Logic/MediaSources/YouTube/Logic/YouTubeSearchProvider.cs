/*
 * Fetches YouTube search pages from the media service at media/youtube/search and turns their JSON
 * into results. The first page sends only the query; each later page sends the query plus the
 * continuation token a previous page returned in NextLinkData, so callers page by passing that
 * value back until it is null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.YouTube.Models;
using Newtonsoft.Json.Linq;

namespace Mediadl.MediaSources.YouTube.Logic
{
    public class YouTubeSearchProvider : IYouTubeSearchProvider
    {
        private readonly IWebClientProvider _webClientProvider;

        public YouTubeSearchProvider(IWebClientProvider webClientProvider)
        {
            _webClientProvider = webClientProvider;
        }

        public Task<YouTubeSearchResult> GetSearchResultAsync(string encodedQuery) => GetPageAsync(encodedQuery, null);

        public Task<YouTubeSearchResult> GetSearchNextResultAsync(YouTubeNextLinkRequestData next) => GetPageAsync(next.Query, next.Continuation);

        private async Task<YouTubeSearchResult> GetPageAsync(string encodedQuery, string continuation)
        {
            // The query is appended as given, already encoded by the caller, while the token is
            // escaped here: q=cats with token a+b becomes q=cats&continuation=a%2Bb.
            var path = "media/youtube/search?q=" + encodedQuery + (continuation == null ? "" : "&continuation=" + Uri.EscapeDataString(continuation));
            var page = JObject.Parse(await _webClientProvider.GetStringAsync(path).ConfigureAwait(false));
            // Every item is tagged Video whatever its url, with its duration read as seconds.
            var items = page["items"]
                .Select(i => new YouTubeSearchResultItem((string)i["url"], MediaSourceUrlCheckResult.Video, (string)i["title"],
                    TimeSpan.FromSeconds((double)i["duration"]), (string)i["thumbnail"]))
                .ToArray();
            // A missing continuation field leaves NextLinkData null, which marks the last page.
            var next = (string)page["continuation"];
            return new YouTubeSearchResult(items, next == null ? null : new YouTubeNextLinkRequestData(encodedQuery, next));
        }
    }
}
