/*
 * Reads YouTube playlists, and the playlist links of a channel, from the media service as JSON.
 * The three playlist methods all go through GetPlaylistAsync, which fetches
 * media/youtube/{id}/playlist and yields null for a blank id or a 404, so an unknown playlist
 * gives false, null or a null title alike. Each call makes its own request and keeps nothing
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mediadl.Logic.Network;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Exceptions;
using Mediadl.MediaSources.YouTube.Models;
using Newtonsoft.Json.Linq;

namespace Mediadl.MediaSources.YouTube.Logic
{
    public class YouTubePlaylistProvider : IYouTubePlaylistProvider
    {
        private readonly IWebClientProvider _webClientProvider;

        public YouTubePlaylistProvider(IWebClientProvider webClientProvider)
        {
            _webClientProvider = webClientProvider;
        }

        /// <summary>
        /// Fetches and parses the whole playlist only to test it, so a caller that then reads the
        /// playlist makes a second request.
        /// </summary>
        public async Task<bool> PlaylistCanBeParsedAsync(string playlistId) => await GetPlaylistAsync(playlistId).ConfigureAwait(false) != null;

        public async Task<YouTubePlaylist> GetYouTubePlaylistAsync(string playlistId)
        {
            var playlist = await GetPlaylistAsync(playlistId).ConfigureAwait(false);
            // HeaderTrackCount comes from count and TrackList from tracks, so a count of 50 with
            // 48 tracks passes through unchanged; a track duration of 215 becomes 3 min 35 s.
            return playlist == null
                ? null
                : new YouTubePlaylist((string)playlist["title"], (int)playlist["count"], playlist["tracks"]
                    .Select(t => new YouTubeTrack((string)t["id"], (string)t["title"], (string)t["uploader"],
                        TimeSpan.FromSeconds((double)t["duration"]), (string)t["thumbnail"]))
                    .ToArray());
        }

        public async Task<string> GetYouTubePlaylistTitleAsync(string playlistId) =>
            (string)(await GetPlaylistAsync(playlistId).ConfigureAwait(false))?["title"];

        public async Task<IEnumerable<string>> GetPlayListsFromPage(string channelUrl)
        {
            // Tries the channel id first and the user id second; when both are null no request is
            // made and the method throws below.
            var id = YoutubeUrlValidator.GetChannelIdFromUrl(channelUrl) ?? YoutubeUrlValidator.GetUserIdFromUrl(channelUrl);
            var channel = id == null
                ? null
                : await MediaSourceBase.GetOrNullAsync(_webClientProvider, MediaSourceBase.GetServicePath(MediaSourceHostType.Youtube, id, "channel"))
                    .ConfigureAwait(false);
            // A 404 for the channel is turned into VideoHostNotResolvedException, like a url with
            // no id.
            if (channel == null)
                throw new VideoHostNotResolvedException(channelUrl);

            return JObject.Parse(channel)["playlists"].Values<string>().ToArray();
        }

        private async Task<JObject> GetPlaylistAsync(string playlistId)
        {
            // A blank id returns null without any request, so callers see it as an unknown
            // playlist.
            var text = string.IsNullOrWhiteSpace(playlistId)
                ? null
                : await MediaSourceBase.GetOrNullAsync(_webClientProvider, MediaSourceBase.GetServicePath(MediaSourceHostType.Youtube, playlistId, "playlist"))
                    .ConfigureAwait(false);
            return text == null ? null : JObject.Parse(text);
        }
    }
}
