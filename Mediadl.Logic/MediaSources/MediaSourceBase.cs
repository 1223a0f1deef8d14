using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Models;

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

        private readonly Regex _hostRegex;
        private readonly (Regex Regex, MediaSourceUrlCheckResult Result)[] _patterns;

        protected MediaSourceBase(MediaSourceHostType hostType, string hostPattern, params (string Pattern, MediaSourceUrlCheckResult Result)[] patterns)
        {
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

        // Network work: answered by the media service (next phase).
        public virtual Task<string> GetRedirectedUrlAsync(string url) => throw new NotImplementedException();

        public virtual Task<SourceMediaInfo> GetSourceMediaInfoAsync(string url) => throw new NotImplementedException();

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
