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

        // Tasks waiting or downloading.
        int GetTotalDownloadsCount();

        // Queues a track; it goes on from its partial file unless restart is set.
        void Enqueue(MediaTaskDecoratorBase task, bool restart = false);

        // Takes a track out of the queue, stops its download and drops its partial file.
        void Cancel(MediaTaskDecoratorBase task);
    }
}
