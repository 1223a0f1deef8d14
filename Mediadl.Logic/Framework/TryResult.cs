using System;

namespace Mediadl.Framework
{
    /// <summary>
    /// The value of an operation, or the exception that prevented it. Never throws.
    /// </summary>
    public class TryResult<T>
    {
        private TryResult(T value, Exception exception)
        {
            Value = value;
            Exception = exception;
        }

        public bool IsFaulted => Exception != null;

        public T Value { get; }

        public Exception Exception { get; }

        public static TryResult<T> Success(T value) => new TryResult<T>(value, null);

        public static TryResult<T> Fail(Exception exception) => new TryResult<T>(default, exception ?? new ArgumentNullException(nameof(exception)));
    }
}
