/*
 * Declares an interface and a class implementing it; neither has any members.
 */
namespace Mediadl.Logic.InApps.Checkers
{
    public interface IFreeSpaceChecker { }

    public class FreeSpaceChecker : IFreeSpaceChecker { }
}
