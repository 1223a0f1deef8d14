namespace Mediadl.OperatingSystem.IO
{
    public interface IFileVersionInfoProvider
    {
    }

    public class FileVersionInfoProvider : IFileVersionInfoProvider
    {
    }
}
