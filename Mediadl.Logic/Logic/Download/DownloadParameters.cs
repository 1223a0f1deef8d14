using System;

namespace Mediadl.Logic.Download
{
    public class DownloadParameters : IDownloadParameters
    {
        public int FreeDownloadsLeft => throw new NotImplementedException();

        public event EventHandler FreeDownloadsLeftChanged;

        public bool IsSpeedFaked => throw new NotImplementedException();
    }
}
