using System;
using Mediadl.Convert.Models;
using Mediadl.Logic.Workflow.Enums;

namespace Mediadl.Storage.Models
{
    /// <summary>
    /// The stored record of a download task: a track, a playlist or a collection. Decorators wrap it.
    /// </summary>
    public class MediaTask
    {
        public long Id { get; set; }
        /// <summary>
        /// The playlist or collection holding this task; 0 for none.
        /// </summary>
        public long ParentId { get; set; }
        /// <summary>
        /// The host's id of the media and the link it is fetched from.
        /// </summary>
        public string MediaId { get; set; }
        public string Url { get; set; }
        public MediaTaskType Type { get; set; }
        public MediaTaskStatus Status { get; set; }
        public string Title { get; set; }
        public string FilePath { get; set; }
        public string PreviewUrl { get; set; }
        public bool IsAudio { get; set; }
        public DateTime Added { get; set; }
        public ConversionFormat ConversionFormat { get; set; }
        public ConversionParameters ConversionParameters { get; set; } = new ConversionParameters();
    }
}
