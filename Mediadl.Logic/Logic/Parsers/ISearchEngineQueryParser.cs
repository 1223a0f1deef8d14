namespace Mediadl.Logic.Parsers
{
    public interface ISearchEngineQueryParser
    {
        /// <summary>
        /// The decoded query of a search engine's results link, or null for any other text.
        /// </summary>
        string GetSearchQuery(string url);
    }
}
