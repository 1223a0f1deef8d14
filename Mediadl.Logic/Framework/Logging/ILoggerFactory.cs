/*
 * Creates a logger labelled with the given name.
 */
namespace Mediadl.Framework.Logging
{
    public interface ILoggerFactory
    {
        ILogger Create(string name);
    }
}
