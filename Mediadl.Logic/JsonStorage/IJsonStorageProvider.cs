namespace Mediadl.JsonStorage
{
    /// <summary>
    /// Keeps objects as JSON files.
    /// </summary>
    public interface IJsonStorageProvider
    {
        /// <summary>
        /// The stored object, or the default of T when the file does not exist.
        /// </summary>
        T Load<T>(string path);

        void Save<T>(string path, T value);
    }
}
