/*
 * Declares interfaces for a YouTube HTTP client factory, API provider and client version provider,
 * each implemented by a class without members.
 */
namespace Mediadl.MediaSources.YouTube.Api
{
    public interface IYouTubeHttpClientFactory { }

    public class YouTubeHttpClientFactory : IYouTubeHttpClientFactory { }

    public interface IYouTubeApiProvider { }

    public class YouTubeApiProvider : IYouTubeApiProvider { }

    public interface IYouTubeClientVersionProvider { }

    public class YouTubeClientVersionProvider : IYouTubeClientVersionProvider { }
}
