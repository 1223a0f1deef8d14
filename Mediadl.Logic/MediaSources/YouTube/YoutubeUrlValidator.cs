/*
 * Pulls ids and queries out of YouTube links with regexes from MediaSourceBase.CreateRegex, so
 * spaces, an http(s) scheme and sub-domains may precede each pattern and case is ignored. Each
 * getter returns the "id" group of its regex's match; the IsValid checks only test that a getter
 * found one.
 */
using System;
using System.Text.RegularExpressions;

namespace Mediadl.MediaSources.YouTube
{
    /// <summary>
    /// Reads YouTube links. Every method returns null (or false) for a link it does not recognise.
    /// </summary>
    public static class YoutubeUrlValidator
    {
        internal const string HostPattern = @"(?:youtube\.com|youtube-nocookie\.com|youtu\.be)";
        /// <summary>
        /// The id is exactly 11 word characters or hyphens, and the lookahead refuses a longer run,
        /// so a 12-character v= value does not match.
        /// </summary>
        internal const string VideoPattern = @"(?:youtube(?:-nocookie)?\.com/(?:watch/?\?(?:[^#]*&)?v=|shorts/|embed/|live/|v/)|youtu\.be/)(?<id>[\w-]{11})(?![\w-])";
        internal const string PlaylistPagePattern = @"youtube\.com/playlist/?\?(?:[^#]*&)?list=(?<id>[\w-]+)";
        /// <summary>
        /// All three alternatives name their capture "id", and Groups["id"] gives whichever one
        /// matched. The final group makes the name end at '/', '?', '#' or the end of the text.
        /// </summary>
        internal const string ChannelPattern = @"youtube\.com/(?:channel/(?<id>UC[\w-]{22})|c/(?<id>[^/?#\s]+)|(?<id>@[^/?#\s]+))(?:[/?#]|\s*$)";
        internal const string UserPattern = @"youtube\.com/user/(?<id>[^/?#\s]+)(?:[/?#]|\s*$)";
        /// <summary>
        /// Takes list= on any path of any of the three hosts, e.g.
        /// "youtube.com/watch?v=x&amp;list=PL1" gives "PL1"; a list= in the fragment is not read.
        /// </summary>
        private const string PlaylistIdPattern = HostPattern + @"/[^?#]*\?(?:[^#]*&)?list=(?<id>[\w-]+)";
        private const string SearchPattern = @"youtube\.com/results/?\?(?:[^#]*&)?(?:search_query|q)=(?<id>[^&#]*)";

        private static readonly Regex PlaylistIdRegex = MediaSourceBase.CreateRegex(PlaylistIdPattern);
        private static readonly Regex ChannelRegex = MediaSourceBase.CreateRegex(ChannelPattern);
        private static readonly Regex UserRegex = MediaSourceBase.CreateRegex(UserPattern);
        private static readonly Regex SearchRegex = MediaSourceBase.CreateRegex(SearchPattern);

        public static string GetPlaylistIdFromUrl(string url) => GetId(PlaylistIdRegex, url);

        /// <summary>
        /// The channel id (UC...), custom name or @handle of a channel link.
        /// </summary>
        public static string GetChannelIdFromUrl(string url) => GetId(ChannelRegex, url);

        public static string GetUserIdFromUrl(string url) => GetId(UserRegex, url);

        /// <summary>
        /// The query of a search results link, still url-encoded ('+' for spaces).
        /// </summary>
        public static string GetSearchQueryFromUrl(string url) => GetId(SearchRegex, url);

        public static bool IsValidChannelUrl(string url) => GetChannelIdFromUrl(url) != null;

        public static bool IsValidUserUrl(string url) => GetUserIdFromUrl(url) != null;

        private static string GetId(Regex regex, string url)
        {
            var match = url == null ? null : regex.Match(url);
            return match?.Success == true ? match.Groups["id"].Value : null;
        }
    }
}
