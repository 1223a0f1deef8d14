/*
 * Declares a disk free space interface and class, neither with members.
 */
namespace Mediadl.OperatingSystem.IO
{
    public interface IDiskFreeSpaceProvider
    {
    }

    public class DiskFreeSpaceProvider : IDiskFreeSpaceProvider
    {
    }
}
