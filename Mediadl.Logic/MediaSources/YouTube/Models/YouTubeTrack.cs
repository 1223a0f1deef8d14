/*
 * Holds one playlist track after construction; YouTubePlaylistProvider fills it from a tracks
 * entry's id, title, uploader, duration in seconds and thumbnail fields.
 */
using System;

namespace Mediadl.MediaSources.YouTube.Models
{
    public class YouTubeTrack
    {
        public YouTubeTrack(string id, string title, string uploader, TimeSpan duration, string thumbnailLink)
        {
            Id = id;
            Title = title;
            Uploader = uploader;
            Duration = duration;
            ThumbnailLink = thumbnailLink;
        }

        public string Id { get; }
        public string Title { get; }
        public string Uploader { get; }
        public TimeSpan Duration { get; }
        public string ThumbnailLink { get; }
    }
}
