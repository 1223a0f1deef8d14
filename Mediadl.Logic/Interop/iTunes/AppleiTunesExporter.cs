/*
 * Declares an interface with no members and an empty class implementing it.
 */
namespace Mediadl.Interop.iTunes
{
    public interface IAppleiTunesExporter
    {
    }

    public class AppleiTunesExporter : IAppleiTunesExporter
    {
    }
}
