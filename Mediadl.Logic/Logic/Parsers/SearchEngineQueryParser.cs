/*
 * Takes the search text from a results link of several search engines with one compiled regex,
 * then decodes it.
 */
using System;
using System.Text.RegularExpressions;

namespace Mediadl.Logic.Parsers
{
    public class SearchEngineQueryParser : ISearchEngineQueryParser
    {
        // Google, Bing, DuckDuckGo (q), Yahoo (p), Yandex (text), Baidu (wd) results pages.
        private static readonly Regex SearchRegex = new Regex(
            @"^\s*(?:https?://)?(?:[\w-]+\.)*(?:google|bing|duckduckgo|yahoo|yandex|baidu)(?:\.[a-z]{2,3}){1,2}/(?:search|s|html|web|webhp)?/?[?#](?:[^#]*[&#])?(?:q|p|text|wd)=(?<q>[^&#]*)",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);

        public string GetSearchQuery(string url)
        {
            var match = url == null ? null : SearchRegex.Match(url);
            if (match?.Success != true)
                return null;

            // Plus becomes a space before percent-decoding, so "a+b%2B" gives "a b+", and an
            // encoded plus stays a plus.
            var query = Uri.UnescapeDataString(match.Groups["q"].Value.Replace('+', ' ')).Trim();
            // An empty or blank parameter, as in "q=&", counts as no query.
            return query.Length == 0 ? null : query;
        }
    }
}
