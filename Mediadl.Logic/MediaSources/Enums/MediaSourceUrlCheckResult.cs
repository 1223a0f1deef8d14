namespace Mediadl.MediaSources.Enums
{
    /// <summary>
    /// What a host makes of a url. The YouTube* values are given by the url checker for YouTube
    /// playlists, channels and users found on the clipboard.
    /// </summary>
    public enum MediaSourceUrlCheckResult
    {
        Unknown,
        Video,
        Playlist,
        Channel,
        User,
        Music,
        RedirectedUrl,
        YouTubePlaylist,
        YouTubeChannel,
        YouTubeUser
    }
}
