using System;
using Mediadl.Logic.Download.Model;
using Mediadl.Logic.Workflow.Models;

namespace Mediadl.Logic.Download
{
    /// <summary>
    /// The download queue.
    /// </summary>
    public interface IDownloadProvider
    {
        event EventHandler<DownloadQueueChangedEventArgs> DownloadQueueChanged;

        /// <summary>
        /// Tasks waiting or downloading.
        /// </summary>
        int GetTotalDownloadsCount();

        /// <summary>
        /// Queues a track; it goes on from its partial file unless restart is set.
        /// </summary>
        void Enqueue(MediaTaskDecoratorBase task, bool restart = false);

        /// <summary>
        /// Takes a track out of the queue, stops its download and drops its partial file.
        /// </summary>
        void Cancel(MediaTaskDecoratorBase task);
    }
}
