/*
 * Wraps System.IO file reading, existence checks and a lock test behind IFileProvider, turning
 * read failures into results and lock tests into booleans.
 */
using System;
using System.IO;
using Mediadl.Framework;

namespace Mediadl.OperatingSystem.IO
{
    public interface IFileProvider
    {
        TryResult<string> ReadAllText(string path);

        bool FileExists(string path);

        /// <summary>
        /// True when the file exists but cannot be opened exclusively (another process holds it).
        /// </summary>
        bool IsFileLocked(string path);
    }

    public class FileProvider : IFileProvider
    {
        public TryResult<string> ReadAllText(string path)
        {
            try
            {
                return TryResult<string>.Success(File.ReadAllText(path));
            }
            catch (Exception exception)
            {
                // Any exception, such as a missing file or bad path, comes back as a failed
                // TryResult instead of being thrown.
                return TryResult<string>.Fail(exception);
            }
        }

        public bool FileExists(string path) => File.Exists(path);

        public bool IsFileLocked(string path)
        {
            // Without this check the open below would throw FileNotFoundException, an IOException,
            // and a missing file would be reported locked.
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                // Opening read-write with FileShare.None fails while another handle is open;
                // disposing releases the handle at once.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                // Access denied also counts, so a read-only file is reported as locked too.
                return true;
            }
        }
    }
}
