/*
 * Logging contract with a single Error method that takes an optional exception.
 */
using System;

namespace Mediadl.Framework.Logging
{
    public interface ILogger
    {
        void Error(string message, Exception exception = null);
    }
}
