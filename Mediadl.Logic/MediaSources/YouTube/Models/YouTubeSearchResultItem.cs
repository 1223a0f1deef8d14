/*
 * Holds one search hit after construction: its url, the check result YouTubeSearchProvider always
 * sets to Video, the title, duration read from seconds, and the thumbnail link.
 */
using System;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.YouTube.Models
{
    public class YouTubeSearchResultItem
    {
        public YouTubeSearchResultItem(string url, MediaSourceUrlCheckResult urlCheckResult, string title, TimeSpan duration, string thumbnailLink)
        {
            Url = url;
            UrlCheckResult = urlCheckResult;
            Title = title;
            Duration = duration;
            ThumbnailLink = thumbnailLink;
        }

        public string Url { get; }
        public MediaSourceUrlCheckResult UrlCheckResult { get; }
        public string Title { get; }
        public TimeSpan Duration { get; }
        public string ThumbnailLink { get; }
    }
}
