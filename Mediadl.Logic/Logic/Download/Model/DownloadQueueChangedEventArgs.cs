using System;

namespace Mediadl.Logic.Download.Model
{
    public class DownloadQueueChangedEventArgs : EventArgs
    {
        public DownloadQueueChangedEventArgs(int totalDownloadCount)
        {
            TotalDownloadCount = totalDownloadCount;
        }

        /// <summary>
        /// The total number of downloads after the change.
        /// </summary>
        public int TotalDownloadCount { get; }
    }
}
