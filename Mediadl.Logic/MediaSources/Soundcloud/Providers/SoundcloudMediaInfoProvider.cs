/*
 * Declares a SoundCloud media info interface and class, neither with members.
 */
namespace Mediadl.MediaSources.Soundcloud.Providers
{
    public interface ISoundcloudMediaInfoProvider { }

    public class SoundcloudMediaInfoProvider : ISoundcloudMediaInfoProvider { }
}
