/*
 * Identifies the site a media source or link belongs to.
 */
namespace Mediadl.MediaSources.Enums
{
    public enum MediaSourceHostType
    {
        Youtube,
        Vimeo,
        Dailymotion,
        Soundcloud,
        Instagram,
        Facebook,
        TikTok
    }
}
