using System;
using System.Threading;
using System.Threading.Tasks;
using Mediadl.Convert.Models;
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Exceptions;

namespace Mediadl.MediaSources.YouTube.Logic
{
    public interface IYouTubeMediaInfoProvider { }

    public class YouTubeMediaInfoProvider : IYouTubeMediaInfoProvider { }

    public interface IVideoDownloadInfoSelector
    {
        // Where to fetch the media file of the item at mediaUrl in the chosen format and quality.
        Task<VideoDownloadInfo> GetDownloadInfoAsync(string mediaUrl, ConversionFormat format, bool isHd, CancellationToken cancellationToken = default);
    }

    public class VideoDownloadInfo
    {
        public VideoDownloadInfo(Uri url, string fileExtension)
        {
            Url = url;
            FileExtension = fileExtension;
        }

        public Uri Url { get; }

        /// <summary>
        /// With the dot: ".mp3".
        /// </summary>
        public string FileExtension { get; }
    }

    /// <summary>
    /// The media service gives every item in each format: Mp3 as .mp3, Audio as .m4a, VideoMp4 as .mp4.
    /// </summary>
    public class VideoDownloadInfoSelector : IVideoDownloadInfoSelector
    {
        private readonly IHostUrlResolver _hostUrlResolver;
        private readonly IWebClientProvider _webClientProvider;

        public VideoDownloadInfoSelector(IHostUrlResolver hostUrlResolver, IWebClientProvider webClientProvider)
        {
            _hostUrlResolver = hostUrlResolver;
            _webClientProvider = webClientProvider;
        }

        public Task<VideoDownloadInfo> GetDownloadInfoAsync(string mediaUrl, ConversionFormat format, bool isHd, CancellationToken cancellationToken = default)
        {
            var host = _hostUrlResolver.GetHostByUrl(mediaUrl);
            var id = host?.GetIdFromUrl(mediaUrl);
            if (string.IsNullOrEmpty(id))
                throw new VideoHostNotResolvedException(mediaUrl);

            var path = MediaSourceBase.GetServicePath(host.HostType, id, "file") + $"?format={format}&hd={(isHd ? "true" : "false")}";
            var extension = format == ConversionFormat.Mp3 ? ".mp3" : format == ConversionFormat.Audio ? ".m4a" : ".mp4";
            return Task.FromResult(new VideoDownloadInfo(_webClientProvider.GetServiceUri(path), extension));
        }
    }
}
