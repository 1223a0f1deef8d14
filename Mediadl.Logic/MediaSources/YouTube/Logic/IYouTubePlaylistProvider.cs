using System.Collections.Generic;
using System.Threading.Tasks;
using Mediadl.MediaSources.YouTube.Models;

namespace Mediadl.MediaSources.YouTube.Logic
{
    public interface IYouTubePlaylistProvider
    {
        Task<bool> PlaylistCanBeParsedAsync(string playlistId);

        /// <summary>
        /// Null when the playlist cannot be read; its track list may be shorter than its header count.
        /// </summary>
        Task<YouTubePlaylist> GetYouTubePlaylistAsync(string playlistId);

        Task<string> GetYouTubePlaylistTitleAsync(string playlistId);

        /// <summary>
        /// The playlist links of a channel or user page.
        /// </summary>
        Task<IEnumerable<string>> GetPlayListsFromPage(string channelUrl);
    }
}
