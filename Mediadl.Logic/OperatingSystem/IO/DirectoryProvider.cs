/*
 * Checks that a folder can receive files by creating it when missing, then writing and deleting a
 * probe file in it.
 */
using System;
using System.IO;

namespace Mediadl.OperatingSystem.IO
{
    public interface IDirectoryProvider
    {
        /// <summary>
        /// True when the folder exists or can be created, and a file can be written in it.
        /// </summary>
        bool HasWritePermissionOnDir(string directoryPath);
    }

    public class DirectoryProvider : IDirectoryProvider
    {
        public bool HasWritePermissionOnDir(string directoryPath)
        {
            // A blank path fails here, before CreateDirectory would throw.
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                return false;
            }

            try
            {
                // Missing folders are created as part of the check and stay after it returns.
                Directory.CreateDirectory(directoryPath);
                // A random name avoids existing files, and CreateNew fails rather than overwriting
                // one.
                var probePath = Path.Combine(directoryPath, Path.GetRandomFileName());
                // DeleteOnClose removes the probe when the stream is disposed, so a successful
                // check leaves no file behind.
                using (new FileStream(probePath, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                {
                }

                return true;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException
                                              || exception is ArgumentException || exception is NotSupportedException)
            {
                // Only I/O, access, bad-path and unsupported-path errors mean false; any other
                // exception reaches the caller.
                return false;
            }
        }
    }
}
