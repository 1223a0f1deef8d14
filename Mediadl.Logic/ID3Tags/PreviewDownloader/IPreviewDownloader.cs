using System.IO;
using System.Threading.Tasks;
using Mediadl.Framework;

namespace Mediadl.ID3Tags.PreviewDownloader
{
    public interface IPreviewDownloader
    {
        /// <summary>
        /// Downloads a track's preview picture. Failures come back in the result; a null url throws.
        /// </summary>
        Task<TryResult<Stream>> TryGetStreamAsync(string previewUrl);
    }
}
