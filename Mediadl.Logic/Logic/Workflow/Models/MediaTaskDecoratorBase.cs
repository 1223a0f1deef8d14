using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using Mediadl.Convert.Models;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.Logic.Download;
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
        private readonly IDownloadProvider _downloadProvider;

        protected MediaTaskDecoratorBase(MediaTask mediaTask, IDownloadProvider downloadProvider)
        {
            MediaTask = mediaTask;
            _downloadProvider = downloadProvider;
        }

        public MediaTask MediaTask { get; }
        public long Id => MediaTask.Id;
        public string Title => MediaTask.Title;
        public string FilePath => MediaTask.FilePath;
        public string PreviewUrl => MediaTask.PreviewUrl;
        public bool IsAudio => MediaTask.IsAudio;
        public DateTime Added => MediaTask.Added;
        public virtual MediaTaskStatus Status => MediaTask.Status;
        public MediaTaskType Type => MediaTask.Type;
        public ConversionFormat ConversionFormat => MediaTask.ConversionFormat;
        public ConversionParameters ConversionParameters => MediaTask.ConversionParameters;

        /// <summary>
        /// Null for a single track.
        /// </summary>
        public virtual IReadOnlyList<MediaTaskDecoratorBase> Children => null;

        internal MediaTaskDecoratorBase Parent { get; set; }

        public bool CanPlay() => Status == MediaTaskStatus.Completed && !FilePath.IsNullOrWhiteSpace();

        public bool CanResume() => Status == MediaTaskStatus.Paused;

        public bool CanRetry() => Status == MediaTaskStatus.Failed;

        /// <summary>
        /// Goes on from where the download stopped; a playlist resumes its paused tracks.
        /// </summary>
        public void Resume()
        {
            if (CanResume())
                Start(MediaTaskStatus.Paused, false);
        }

        /// <summary>
        /// Downloads anew; a playlist retries its failed tracks.
        /// </summary>
        public void Retry()
        {
            if (CanRetry())
                Start(MediaTaskStatus.Failed, true);
        }

        private void Start(MediaTaskStatus from, bool restart)
        {
            if (Children != null)
                Children.ToArray().ForEach(w => w.Start(from, restart));
            else if (Status == from)
                _downloadProvider.Enqueue(this, restart);
        }

        /// <summary>
        /// Changes the record and tells the bound views that every property may have changed.
        /// </summary>
        internal void Update(Action<MediaTask> change)
        {
            change(MediaTask);
            RaisePropertyChanged(string.Empty);
        }
    }
}
