/*
 * Declares IMultiPartDownloadFactory and IDownloadTrackFactory, both with no members, each with an
 * empty implementing class.
 */
namespace Mediadl.Logic.Download.Factories
{
    public interface IMultiPartDownloadFactory
    {
    }

    public class MultiPartDownloadFactory : IMultiPartDownloadFactory
    {
    }

    public interface IDownloadTrackFactory
    {
    }

    public class DownloadTrackFactory : IDownloadTrackFactory
    {
    }
}
