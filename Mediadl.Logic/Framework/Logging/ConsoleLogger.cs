using System;
using System.Diagnostics;

namespace Mediadl.Framework.Logging
{
    /// <summary>
    /// Writes lines prefixed with the logger's name to the debug output and the console.
    /// </summary>
    public class ConsoleLogger : ILogger
    {
        private readonly string _name;

        public ConsoleLogger(string name)
        {
            _name = name;
        }

        public void Error(string message, Exception exception = null) =>
            Write("ERROR", exception == null ? message : message + Environment.NewLine + exception);

        private void Write(string level, string message)
        {
            var line = $"{DateTime.Now:HH:mm:ss.fff} {level} [{_name}] {message}";
            Debug.WriteLine(line);
            Console.WriteLine(line);
        }
    }
}
