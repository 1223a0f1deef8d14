using System;
using System.IO;

namespace Mediadl.Framework.Exceptions
{
    public static class ExceptionExtensions
    {
        private const int ErrorHandleDiskFull = 0x27;
        private const int ErrorDiskFull = 0x70;

        /// <summary>
        /// True for an IOException that reports a full disk; false for null.
        /// </summary>
        public static bool IsDiskFull(this Exception exception)
        {
            if (!(exception is IOException))
                return false;
            var code = exception.HResult & 0xFFFF;
            return code == ErrorDiskFull || code == ErrorHandleDiskFull;
        }
    }
}
