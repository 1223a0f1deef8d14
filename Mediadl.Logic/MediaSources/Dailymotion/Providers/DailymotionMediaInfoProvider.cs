/*
 * Declares an empty interface and an empty class implementing it.
 */
namespace Mediadl.MediaSources.Dailymotion.Providers
{
    public interface IDailymotionMediaInfoProvider { }

    public class DailymotionMediaInfoProvider : IDailymotionMediaInfoProvider { }
}
