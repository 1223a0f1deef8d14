/*
 * Declares an interface with no members and an empty class implementing it.
 */
namespace Mediadl.Interop.iTunes.Checker
{
    public interface IAppleiTunesChecker
    {
    }

    public class AppleiTunesChecker : IAppleiTunesChecker
    {
    }
}
