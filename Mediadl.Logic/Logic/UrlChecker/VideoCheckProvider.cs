/*
 * Declares an empty interface and an empty class implementing it.
 */
namespace Mediadl.Logic.UrlChecker
{
    public interface IVideoCheckProvider { }

    public class VideoCheckProvider : IVideoCheckProvider { }
}
