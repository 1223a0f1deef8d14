/*
 * Carries what a host reports for one item; MediaSourceBase.GetSourceMediaInfoAsync builds it from
 * the service's JSON title, uploader, duration in seconds, preview and url fields, fixed after
 * construction.
 */
using System;

namespace Mediadl.MediaSources.Models
{
    /// <summary>
    /// What a host tells about one media item.
    /// </summary>
    public class SourceMediaInfo
    {
        public SourceMediaInfo(string title, string uploader, TimeSpan duration, string previewSource, string url)
        {
            Title = title;
            Uploader = uploader;
            Duration = duration;
            PreviewSource = previewSource;
            Url = url;
        }

        public string Title { get; }
        public string Uploader { get; }
        public TimeSpan Duration { get; }
        public string PreviewSource { get; }
        public string Url { get; }
    }
}
