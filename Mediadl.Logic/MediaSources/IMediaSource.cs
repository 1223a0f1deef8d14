using System;
using System.Threading.Tasks;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Models;

namespace Mediadl.MediaSources
{
    /// <summary>
    /// One media host: recognises its links and fetches what they point to.
    /// </summary>
    public interface IMediaSource
    {
        MediaSourceHostType HostType { get; }

        /// <summary>
        /// True when the url is on this host, whatever it points to.
        /// </summary>
        bool IsHostUrl(string url);

        [Obsolete("Classifies by the url's text only; the host may still refuse the link.")]
        MediaSourceUrlCheckResult CheckUrl(string url);

        Task<string> GetRedirectedUrlAsync(string url);

        Task<SourceMediaInfo> GetSourceMediaInfoAsync(string url);

        string GetIdFromUrl(string url);
    }
}
