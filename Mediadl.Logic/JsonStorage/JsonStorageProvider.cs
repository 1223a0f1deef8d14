using System.IO;
using Newtonsoft.Json;

namespace Mediadl.JsonStorage
{
    public class JsonStorageProvider : IJsonStorageProvider
    {
        public T Load<T>(string path) => File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : default;

        /// <summary>
        /// Writes a temporary file first and then replaces the old one, so a failed write leaves the
        /// previous content intact.
        /// </summary>
        public void Save<T>(string path, T value)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(directory);
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(value, Formatting.Indented));
            File.Move(temp, path, true);
        }
    }
}
