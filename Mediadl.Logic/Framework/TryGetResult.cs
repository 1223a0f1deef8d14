namespace Mediadl.Framework
{
    /// <summary>
    /// A value that may be absent. Value is meaningful only when IsFound is true.
    /// </summary>
    public class TryGetResult<T>
    {
        private TryGetResult(bool isFound, T value)
        {
            IsFound = isFound;
            Value = value;
        }

        public bool IsFound { get; }

        public T Value { get; }

        public static TryGetResult<T> Found(T value) => new TryGetResult<T>(true, value);

        public static TryGetResult<T> NotFound() => new TryGetResult<T>(false, default);
    }
}
