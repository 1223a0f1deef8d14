using System.Threading.Tasks;
using Mediadl.Convert.Models;

namespace Mediadl.Logic.VideoDownloader
{
    public interface IVideoDownloader
    {
        /// <summary>
        /// Queues what the url points to; failures are reported, not thrown.
        /// </summary>
        Task CreateEntitiesFromUrlAsync(string url, ConversionFormat format, bool isHDQuality);
    }
}
