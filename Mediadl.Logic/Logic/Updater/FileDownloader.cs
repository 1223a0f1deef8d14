/*
 * Declares a member-less interface and an empty class implementing it.
 */
namespace Mediadl.Logic.Updater
{
    public interface IFileDownloader
    {
    }

    public class FileDownloader : IFileDownloader
    {
    }
}
