using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Mediadl.Convert.Models;
using Mediadl.Framework;
using Mediadl.Logic.Workflow.Enums;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Workflow.Models
{
    /// <summary>
    /// A task as the program shows and handles it: a single track, a playlist or a collection,
    /// over its stored record.
    /// </summary>
    public abstract class MediaTaskDecoratorBase : ObservableObject
    {
        protected MediaTaskDecoratorBase(MediaTask mediaTask)
        {
            MediaTask = mediaTask;
        }

        public MediaTask MediaTask { get; }
        public long Id => MediaTask.Id;
        public string Title => MediaTask.Title;
        public string FilePath => MediaTask.FilePath;
        public string PreviewUrl => MediaTask.PreviewUrl;
        public bool IsAudio => MediaTask.IsAudio;
        public DateTime Added => MediaTask.Added;
        public MediaTaskStatus Status => MediaTask.Status;
        public MediaTaskType Type => MediaTask.Type;
        public ConversionFormat ConversionFormat => MediaTask.ConversionFormat;
        public ConversionParameters ConversionParameters => MediaTask.ConversionParameters;

        /// <summary>
        /// Null for a single track.
        /// </summary>
        public virtual IReadOnlyList<MediaTaskDecoratorBase> Children => null;

        public bool CanPlay() => Status == MediaTaskStatus.Completed && !FilePath.IsNullOrWhiteSpace();

        public bool CanResume() => Status == MediaTaskStatus.Paused;

        public bool CanRetry() => Status == MediaTaskStatus.Failed;

        public void Resume() => throw new NotImplementedException();

        public void Retry() => throw new NotImplementedException();
    }
}
