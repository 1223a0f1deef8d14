using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Exceptions;
using Mediadl.MediaSources.Models;
using Newtonsoft.Json.Linq;

namespace Mediadl.MediaSources
{
    /// <summary>
    /// A host described by url patterns. Each pattern starts at the host name (any sub-domains and
    /// an http(s) scheme may come before it), names the media id as the group "id", and the first
    /// pattern that matches gives the check result.
    /// </summary>
    public abstract class MediaSourceBase : IMediaSource
    {
        public const string UrlPrefix = @"^\s*(?:https?://)?(?:[\w-]+\.)*";

        private readonly IWebClientProvider _webClientProvider;
        private readonly Regex _hostRegex;
        private readonly (Regex Regex, MediaSourceUrlCheckResult Result)[] _patterns;

        protected MediaSourceBase(IWebClientProvider webClientProvider, MediaSourceHostType hostType, string hostPattern, params (string Pattern, MediaSourceUrlCheckResult Result)[] patterns)
        {
            _webClientProvider = webClientProvider;
            HostType = hostType;
            _hostRegex = CreateRegex(hostPattern + @"(?:[:/?#]|\s*$)");
            _patterns = patterns.Select(p => (CreateRegex(p.Pattern), p.Result)).ToArray();
        }

        public MediaSourceHostType HostType { get; }

        public static Regex CreateRegex(string pattern) =>
            new Regex(UrlPrefix + pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);

        public bool IsHostUrl(string url) => url != null && _hostRegex.IsMatch(url);

        public MediaSourceUrlCheckResult CheckUrl(string url) => Match(url).Result;

        public string GetIdFromUrl(string url)
        {
            var match = Match(url).Match;
            return match?.Groups["id"].Value;
        }

        /// <summary>
        /// The link a short link leads to; null when the host does not know it.
        /// </summary>
        public virtual async Task<string> GetRedirectedUrlAsync(string url)
        {
            var id = GetIdFromUrl(url);
            return id == null ? null : await GetOrNullAsync(_webClientProvider, GetServicePath(HostType, id, "redirect")).ConfigureAwait(false);
        }

        /// <summary>
        /// Throws VideoHostNotResolvedException when the host does not know the item.
        /// </summary>
        public virtual async Task<SourceMediaInfo> GetSourceMediaInfoAsync(string url)
        {
            var id = GetIdFromUrl(url);
            var text = id == null ? null : await GetOrNullAsync(_webClientProvider, GetServicePath(HostType, id, "info")).ConfigureAwait(false);
            if (text == null)
                throw new VideoHostNotResolvedException(url);

            var info = JObject.Parse(text);
            return new SourceMediaInfo((string)info["title"], (string)info["uploader"], TimeSpan.FromSeconds((double)info["duration"]),
                (string)info["preview"], (string)info["url"]);
        }

        /// <summary>
        /// Where the media service answers about the item of a host: media/{host}/{id}/{action}.
        /// </summary>
        public static string GetServicePath(MediaSourceHostType hostType, string id, string action) =>
            $"media/{hostType.ToString().ToLowerInvariant()}/{Uri.EscapeDataString(id)}/{action}";

        /// <summary>
        /// The service's answer, or null when it does not know what was asked (404).
        /// </summary>
        public static async Task<string> GetOrNullAsync(IWebClientProvider webClientProvider, string path)
        {
            try
            {
                return await webClientProvider.GetStringAsync(path).ConfigureAwait(false);
            }
            catch (HttpRequestException e) when (e.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }

        private (Match Match, MediaSourceUrlCheckResult Result) Match(string url)
        {
            if (url != null)
            {
                foreach (var pattern in _patterns)
                {
                    var match = pattern.Regex.Match(url);
                    if (match.Success)
                        return (match, pattern.Result);
                }
            }

            return (null, MediaSourceUrlCheckResult.Unknown);
        }
    }
}
