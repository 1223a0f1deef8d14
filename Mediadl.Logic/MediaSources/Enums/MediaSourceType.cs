namespace Mediadl.MediaSources.Enums
{
    /// <summary>
    /// Kind of a MediaSourceInfo: a video from a link, a playlist with its tracks, or one track of
    /// a playlist.
    /// </summary>
    public enum MediaSourceType
    {
        Video,
        Playlist,
        Single
    }
}
