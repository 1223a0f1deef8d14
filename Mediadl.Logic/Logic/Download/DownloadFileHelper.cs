using System.IO;
using System.Linq;

namespace Mediadl.Logic.Download
{
    public interface IDownloadFileHelper
    {
        /// <summary>
        /// A free path in the folder (created) named after the title: "Alpha Song (2).mp3" when "Alpha Song.mp3" exists.
        /// </summary>
        string GetFilePath(string folder, string title, string extension);

        /// <summary>
        /// The title without the characters Windows forbids in a file name.
        /// </summary>
        string GetFileName(string title);
    }

    public class DownloadFileHelper : IDownloadFileHelper
    {
        private static readonly char[] InvalidChars = "\"<>|:*?\\/".Concat(Enumerable.Range(0, 32).Select(w => (char)w)).ToArray();

        public string GetFilePath(string folder, string title, string extension)
        {
            Directory.CreateDirectory(folder);
            var name = GetFileName(title);
            var path = Path.Combine(folder, name + extension);
            for (var i = 2; File.Exists(path); i++)
                path = Path.Combine(folder, $"{name} ({i}){extension}");
            return path;
        }

        public string GetFileName(string title)
        {
            var name = new string((title ?? string.Empty).Select(w => InvalidChars.Contains(w) ? '_' : w).ToArray()).Trim().TrimEnd('.');
            return name.Length == 0 ? "media" : name;
        }
    }
}
