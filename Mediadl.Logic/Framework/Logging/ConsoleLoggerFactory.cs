/*
 * Returns a new ConsoleLogger for the given name on every call.
 */
namespace Mediadl.Framework.Logging
{
    public class ConsoleLoggerFactory : ILoggerFactory
    {
        public ILogger Create(string name) => new ConsoleLogger(name);
    }
}
