/*
 * Declares IOldInstallerCleaner with no members and OldInstallerCleaner, an empty class
 * implementing it.
 */
namespace Mediadl.Logic.Cleaner
{
    public interface IOldInstallerCleaner
    {
    }

    public class OldInstallerCleaner : IOldInstallerCleaner
    {
    }
}
