/*
 * Declares a Vimeo video info interface and class, neither with members.
 */
namespace Mediadl.MediaSources.Vimeo.Providers
{
    public interface IVimeoVideoInfoProvider { }

    public class VimeoVideoInfoProvider : IVimeoVideoInfoProvider { }
}
