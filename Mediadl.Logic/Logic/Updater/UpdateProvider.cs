/*
 * Declares an interface with no members and an empty class implementing it.
 */
namespace Mediadl.Logic.Updater
{
    public interface IUpdateProvider
    {
    }

    public class UpdateProvider : IUpdateProvider
    {
    }
}
