using System;

namespace Mediadl.Logic.Download
{
    public interface IDownloadParameters
    {
        /// <summary>
        /// Free conversions left to an unlicensed user. The change event may come from a worker thread.
        /// </summary>
        int FreeDownloadsLeft { get; }

        event EventHandler FreeDownloadsLeftChanged;

        /// <summary>
        /// When true, no download is started and the purchase dialog opens instead.
        /// </summary>
        bool IsSpeedFaked { get; }

        /// <summary>
        /// One download finished; it counts against the free downloads of an unlicensed user.
        /// </summary>
        void CountCompletedDownload();
    }
}
