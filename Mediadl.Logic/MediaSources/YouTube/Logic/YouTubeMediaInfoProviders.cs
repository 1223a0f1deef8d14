namespace Mediadl.MediaSources.YouTube.Logic
{
    public interface IYouTubeMediaInfoProvider { }

    public class YouTubeMediaInfoProvider : IYouTubeMediaInfoProvider { }

    public interface IVideoDownloadInfoSelector { }

    public class VideoDownloadInfoSelector : IVideoDownloadInfoSelector { }
}
