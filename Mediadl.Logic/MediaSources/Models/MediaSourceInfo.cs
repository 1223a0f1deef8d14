/*
 * Holds one item to download, or a playlist whose Children are its tracks, as values fixed by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.Models
{
    /// <summary>
    /// One item to download, or a playlist with the tracks to download from it.
    /// </summary>
    public class MediaSourceInfo
    {
        public MediaSourceInfo(string id, string title, string uploader, TimeSpan duration, string preview, string url, MediaSourceType type,
            IReadOnlyCollection<MediaSourceInfo> children = null)
        {
            Id = id;
            Title = title;
            Uploader = uploader;
            Duration = duration;
            PreviewUrl = preview;
            Url = url;
            Type = type;
            // A null children argument becomes an empty array, so Children is never null and
            // callers can enumerate it without a check, e.g. a single video gets zero children.
            Children = children ?? new MediaSourceInfo[0];
        }

        public string Id { get; }
        public string Title { get; }
        public string Uploader { get; }
        public TimeSpan Duration { get; }
        public string PreviewUrl { get; }
        public string Url { get; }
        public MediaSourceType Type { get; }
        public IReadOnlyCollection<MediaSourceInfo> Children { get; }
    }
}
