using System;
using Mediadl.Logic.Download.Model;

namespace Mediadl.Logic.Download
{
    /// <summary>
    /// The download queue.
    /// </summary>
    public interface IDownloadProvider
    {
        event EventHandler<DownloadQueueChangedEventArgs> DownloadQueueChanged;

        int GetTotalDownloadsCount();
    }
}
