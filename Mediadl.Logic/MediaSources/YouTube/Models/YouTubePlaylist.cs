using System.Collections.Generic;

namespace Mediadl.MediaSources.YouTube.Models
{
    /// <summary>
    /// A playlist as read from its page. HeaderTrackCount is the count the page states; TrackList
    /// may hold fewer tracks (unavailable or not yet loaded ones).
    /// </summary>
    public class YouTubePlaylist
    {
        public YouTubePlaylist(string title, int headerTrackCount, IReadOnlyList<YouTubeTrack> trackList)
        {
            Title = title;
            HeaderTrackCount = headerTrackCount;
            TrackList = trackList;
        }

        public string Title { get; }
        public int HeaderTrackCount { get; }
        public IReadOnlyList<YouTubeTrack> TrackList { get; }
    }
}
