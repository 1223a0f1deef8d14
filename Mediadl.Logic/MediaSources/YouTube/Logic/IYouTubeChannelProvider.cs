using System.Threading.Tasks;
using Mediadl.MediaSources.Enums;

namespace Mediadl.MediaSources.YouTube.Logic
{
    public interface IYouTubeChannelProvider
    {
        /// <summary>
        /// The title of a channel or user page; null or blank when it cannot be read.
        /// </summary>
        Task<string> GetChannelTitleAsync(string id, string originUrl, MediaSourceUrlCheckResult mediaType);
    }
}
