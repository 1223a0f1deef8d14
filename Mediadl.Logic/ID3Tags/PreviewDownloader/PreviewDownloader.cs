/*
 * Downloads a preview picture over HTTP into memory and returns the bytes, or any exception raised
 * on the way, in a TryResult. A single static HttpClient is shared by all instances.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Mediadl.Framework;

namespace Mediadl.ID3Tags.PreviewDownloader
{
    public class PreviewDownloader : IPreviewDownloader
    {
        private static readonly HttpClient HttpClient = new HttpClient();

        public async Task<TryResult<Stream>> TryGetStreamAsync(string previewUrl)
        {
            if (previewUrl == null)
                throw new ArgumentNullException(nameof(previewUrl));

            try
            {
                // The whole body is buffered first, so the returned stream starts at position 0
                // and no longer depends on the connection.
                var bytes = await HttpClient.GetByteArrayAsync(previewUrl).ConfigureAwait(false);
                return TryResult<Stream>.Success(new MemoryStream(bytes));
            }
            catch (Exception e)
            {
                return TryResult<Stream>.Fail(e);
            }
        }
    }
}
