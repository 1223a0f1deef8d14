namespace Mediadl.MediaSources.YouTube.Models
{
    /// <summary>
    /// What is needed to fetch the next page of a search: the query and the continuation token the
    /// previous page gave.
    /// </summary>
    public class YouTubeNextLinkRequestData
    {
        public YouTubeNextLinkRequestData(string query, string continuation)
        {
            Query = query;
            Continuation = continuation;
        }

        public string Query { get; }
        public string Continuation { get; }
    }
}
