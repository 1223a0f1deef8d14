using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Models;

namespace Mediadl.Logic.UrlChecker
{
    /// <summary>
    /// A link found to be convertible: its host, what it points to, and for a video its media info.
    /// </summary>
    public class VideoUrlCheckResult
    {
        public VideoUrlCheckResult(string originUrl, MediaSourceHostType hostType, MediaSourceUrlCheckResult mediaType, SourceMediaInfo mediaInfo)
        {
            OriginUrl = originUrl;
            HostType = hostType;
            MediaType = mediaType;
            MediaInfo = mediaInfo;
        }

        public string OriginUrl { get; }
        public MediaSourceHostType HostType { get; }
        public MediaSourceUrlCheckResult MediaType { get; }
        public SourceMediaInfo MediaInfo { get; }
    }
}
