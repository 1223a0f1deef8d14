/*
 * Declares a TikTok provider interface and class, neither with members.
 */
namespace Mediadl.MediaSources.TikTok
{
    public interface ITikTokProvider { }

    public class TikTokProvider : ITikTokProvider { }
}
