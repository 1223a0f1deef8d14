namespace Mediadl.Logic.Download
{
    public interface IDownloadFileHelper
    {
    }

    public class DownloadFileHelper : IDownloadFileHelper
    {
    }
}
