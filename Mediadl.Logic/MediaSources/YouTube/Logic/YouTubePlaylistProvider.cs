using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mediadl.MediaSources.YouTube.Models;

namespace Mediadl.MediaSources.YouTube.Logic
{
    // Network work: answered by the media service (next phase).
    public class YouTubePlaylistProvider : IYouTubePlaylistProvider
    {
        public Task<bool> PlaylistCanBeParsedAsync(string playlistId) => throw new NotImplementedException();

        public Task<YouTubePlaylist> GetYouTubePlaylistAsync(string playlistId) => throw new NotImplementedException();

        public Task<string> GetYouTubePlaylistTitleAsync(string playlistId) => throw new NotImplementedException();

        public Task<IEnumerable<string>> GetPlayListsFromPage(string channelUrl) => throw new NotImplementedException();
    }
}
