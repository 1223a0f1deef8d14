using System;

namespace Mediadl.Framework.Logging
{
    public interface ILogger
    {
        void Info(string message);

        void Error(string message, Exception exception = null);
    }
}
