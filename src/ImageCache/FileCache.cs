/*
 * Serves images by URL from an on-disk cache, returning their bytes as a MemoryStream rewound to
 * the start, or null. HitAsync names each cache file by a SHA-1 hash of the URL plus its
 * extension. It reads that file when the file exists and no download holds its name in
 * IsWritingFile. Otherwise it downloads the image, copying it into memory and, for the call that
 * claims the name, into the file. The static constructor sets defaults and starts a background
 * sweep of stale files.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.MediaSources.HttpProvider;

namespace MediaDownloader.ImageCache
{
    public static class FileCache
    {
        public static string AppCacheDirectory { get; set; }
        public static CacheMode AppCacheMode { get; set; }
        /// <summary>
        /// A key is present while a download is writing that file name. Readers then skip the
        /// partial file and download it themselves. Concurrent, because HitAsync continuations run
        /// on pool threads.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> IsWritingFile;

        /// <summary>
        /// Milliseconds, as WebRequest.Timeout takes them: 5 seconds gives 5000.
        /// </summary>
        private static readonly int RequestTimeout;
        /// <summary>
        /// RemoveOldCacheFiles deletes files whose last access is older than this, 20 days.
        /// </summary>
        private static readonly TimeSpan ImageStorageTime;
        private static readonly ICookieProvider _cookieProvider;

        public enum CacheMode
        {
            WinINet,
            Dedicated,
        }

        static FileCache()
        {
            IsWritingFile = new ConcurrentDictionary<string, bool>();
            RequestTimeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;
            ImageStorageTime = TimeSpan.FromDays(20);
            AppCacheDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + Process.GetCurrentProcess().ProcessName + "\\Cache\\";
            AppCacheMode = CacheMode.WinINet;
            // Not awaited, so the first HitAsync can run while old files are still being deleted.
            Task.Run(RemoveOldCacheFiles);
            _cookieProvider = Locator.Current.Locate<ICookieProvider>();
        }

        private static void RemoveOldCacheFiles()
        {
            // A file last accessed 21 days ago falls before now minus 20 days and is deleted.
            Directory.GetFiles(AppCacheDirectory)
                .Select(f => new FileInfo(f))
                .Where(f => f.LastAccessTime < DateTime.Now - ImageStorageTime)
                .ForEach(f => ActionHelper.SafeCall(f.Delete));
        }

        public static async Task<MemoryStream> HitAsync(string url)
        {
            // Null is also returned for a missing response stream or a WebException, so callers
            // must check the result.
            if (url.IsNullOrWhiteSpace())
                return null;

            if (!Directory.Exists(AppCacheDirectory))
            {
                Directory.CreateDirectory(AppCacheDirectory);
            }

            var uri = new Uri(url);
            var fileNameBuilder = new StringBuilder();
            using (var hash = new SHA1Managed())
            {
                string str = uri.ToString();
                byte[] hashBytes = hash.ComputeHash(Encoding.UTF8.GetBytes(str));
                fileNameBuilder.Append(BitConverter.ToString(hashBytes).Replace("-", "").ToLower());
                // For a path ending in photo.jpg?size=2, GetExtension gives .jpg?size=2 and the
                // split keeps .jpg, so the name is the 40 lowercase hex digits of the hash plus
                // .jpg.
                if (Path.HasExtension(str))
                {
                    fileNameBuilder.Append(Path.GetExtension(str).Split('?')[0]);
                }
            }

            var fileName = fileNameBuilder.ToString();
            var localFile = AppCacheDirectory + "\\" + fileName;
            MemoryStream memoryStream = new MemoryStream();
            FileStream fileStream = null;
            // A name held in IsWritingFile marks a possibly partial file, so this call downloads
            // instead.
            if (!IsWritingFile.ContainsKey(fileName) && File.Exists(localFile))
            {
                using (fileStream = new FileStream(localFile, FileMode.Open, FileAccess.Read))
                    await fileStream.CopyToAsync(memoryStream).ConfigureAwait(false);
                memoryStream.Seek(0, SeekOrigin.Begin);
                return memoryStream;
            }
            var request = WebRequest.Create(uri);
            if (_cookieProvider != null)
            {
                var cookieCollection = _cookieProvider.GetCookieCollection();
                // Cookies are attached only when the provider has some; a new container is built
                // per request.
                if (cookieCollection.Count > 0)
                {
                    var httpWebRequest = (HttpWebRequest)request;
                    var cookieContainer = new CookieContainer();
                    ActionHelper.SafeCall(() =>
                    {
                        cookieContainer.Add(cookieCollection);
                    });
                    httpWebRequest.CookieContainer = cookieContainer;
                }
            }
            request.Timeout = RequestTimeout;
            try
            {
                var response = await request.GetResponseAsync().ConfigureAwait(false);
                Stream stream = response.GetResponseStream();
                if (stream == null)
                    return null;

                // Only the call whose TryAdd succeeds writes the file; a concurrent download of
                // the same name leaves fileStream null and fills only its MemoryStream.
                if (IsWritingFile.TryAdd(fileName, true))
                {
                    fileStream = new FileStream(localFile, FileMode.Create, FileAccess.Write);
                }
                using (stream)
                {
                    // Copies in 100-byte chunks; the last read returns 0, and writing zero bytes
                    // changes nothing.
                    byte[] byteBuffer = new byte[100];
                    int bytesRead;
                    do
                    {
                        bytesRead = await stream.ReadAsync(byteBuffer, 0, byteBuffer.Length).ConfigureAwait(false);
                        if (fileStream != null)
                        {
                            await fileStream.WriteAsync(byteBuffer, 0, bytesRead).ConfigureAwait(false);
                        }
                        await memoryStream.WriteAsync(byteBuffer, 0, bytesRead).ConfigureAwait(false);

                    } while (bytesRead > 0);
                    // Nulling fileStream keeps the finally block from deleting the complete file;
                    // releasing the name lets later calls read it from disk.
                    if (fileStream != null)
                    {
                        await fileStream.FlushAsync().ConfigureAwait(false);
                        fileStream.Dispose();
                        fileStream = null;
                        IsWritingFile.TryRemove(fileName, out _);
                    }
                }
                memoryStream.Seek(0, SeekOrigin.Begin);
                return memoryStream;
            }
            catch (WebException)
            {
                // Network and HTTP failures give null; other exceptions propagate after the
                // finally block runs.
                return null;
            }
            finally
            {
                // The file is still open only when reading or writing the body failed: the partial
                // file is removed, so it is never served as a cached copy.
                if (fileStream != null)
                {
                    ActionHelper.SafeCall(fileStream.Dispose);
                    ActionHelper.SafeCall(() => File.Delete(localFile));
                    IsWritingFile.TryRemove(fileName, out _);
                }
            }
        }
    }
}
