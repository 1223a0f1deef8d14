/*
 * Declares an empty interface and a class that implements it.
 */
namespace Mediadl.Framework.Providers
{
    public interface IEntryAssemblyProvider
    {
    }

    public class EntryAssemblyProvider : IEntryAssemblyProvider
    {
    }
}
