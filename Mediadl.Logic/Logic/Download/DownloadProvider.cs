using System;
using Mediadl.Logic.Download.Model;

namespace Mediadl.Logic.Download
{
    public class DownloadProvider : IDownloadProvider
    {
        public event EventHandler<DownloadQueueChangedEventArgs> DownloadQueueChanged;

        public int GetTotalDownloadsCount() => throw new NotImplementedException();
    }
}
