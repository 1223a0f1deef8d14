/*
 * Declares a YouTube url builder interface and class, neither with members.
 */
namespace Mediadl.MediaSources.YouTube.Builders
{
    public interface IYouTubeUrlBuilder { }

    public class YouTubeUrlBuilder : IYouTubeUrlBuilder { }
}
