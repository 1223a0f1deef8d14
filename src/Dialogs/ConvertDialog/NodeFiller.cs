/*
 * Builds the dialog's tree from URLs. Each URL with a playlist id that the provider reports as
 * parseable becomes a top-level node, and that playlist's tracks become checked child nodes.
 * Fetching is retried while the header's track count and the fetched list disagree by too much.
 * Collection changes are handed to IDispatcherHelper rather than made directly. A playlist that
 * fails still appears as a node named after its id and the error message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediaDownloader.Dialogs.ConvertDialog.Models;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.Logic.Dispatcher;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Models;
using Mediadl.MediaSources.YouTube;
using Mediadl.MediaSources.YouTube.Logic;
using Mediadl.MediaSources.YouTube.Models;

namespace MediaDownloader.Dialogs.ConvertDialog
{
    public class NodeFiller : INodeFiller
    {
        private const string Youtube = @"https://www.youtube.com/watch?v={0}";
        private const string YoutubePlaylist = @"https://www.youtube.com/playlist?list={0}";
        /// <summary>
        /// Retry fetches after the first one, which makes up to four fetches in total.
        /// </summary>
        private const int MaximumAttemptsCount = 3;
        /// <summary>
        /// A shortfall of 1 to 59 tracks against the header count is accepted without retrying.
        /// </summary>
        private const int PlaylistCountTolerance = 60;

        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IYouTubePlaylistProvider _youTubePlaylistProvider;

        public NodeFiller(IDispatcherHelper dispatcherHelper, IYouTubePlaylistProvider youTubePlaylistProvider)
        {
            _dispatcherHelper = dispatcherHelper;
            _youTubePlaylistProvider = youTubePlaylistProvider;
        }

        public async Task FillNodeCollectionAsync(ObservableCollection<Node> nodeCollection, string url, CancellationToken cancellationToken = default)
        {
            await FillNodeCollectionAsync(nodeCollection, url.AsArray(), cancellationToken).ConfigureAwait(false);
        }

        public async Task FillNodeCollectionAsync(ObservableCollection<Node> nodeCollection, IReadOnlyCollection<string> urls, CancellationToken cancellationToken = default)
        {
            // Earlier nodes are cleared first, so a repeated load starts from an empty list.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => nodeCollection.Clear());

            // Holds the last failure; each later failure replaces the one before it.
            Exception fillException = null;

            foreach (var url in urls)
            {
                string pid = YoutubeUrlValidator.GetPlaylistIdFromUrl(url);

                // URLs without a playlist id, and ids starting with "PU", add no node.
                if (!pid.IsNullOrWhiteSpace() && !pid.StartsWith("PU"))
                {
                    var playlistNode = new Node();

                    try
                    {
                        var playlistExists = await _youTubePlaylistProvider.PlaylistCanBeParsedAsync(pid).ConfigureAwait(false);

                        if (playlistExists)
                        {
                            // The node is added empty before filling, so it appears before its
                            // tracks arrive.
                            await _dispatcherHelper.RunAsync(() => nodeCollection.Add(playlistNode));
                            await FillPlaylistNodeAsync(pid, playlistNode, cancellationToken).ConfigureAwait(false);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed playlist keeps a node named after its id and the error, added
                        // here if the failure came before the add above.
                        playlistNode.Name = $"{pid} - {e.Message}";
                        await _dispatcherHelper.RunAsync(() =>
                        {
                            if (!nodeCollection.Contains(playlistNode))
                                nodeCollection.Add(playlistNode);
                        });
                        fillException = e;
                    }
                }
            }

            // Only if there is only 1 url and node which have an exception.
            if (fillException != null && urls.Count == 1)
            {
                throw fillException;
            }
        }

        private async Task FillPlaylistNodeAsync(string playlistId, Node playlistNode, CancellationToken cancellationToken = default)
        {
            var playlist = await _youTubePlaylistProvider.GetYouTubePlaylistAsync(playlistId).ConfigureAwait(false);
            int attempt = 1;

            // Retries while nothing came back or the counts differ. Example: a header of 200 with
            // 180 fetched gives a diff of 20, which is accepted; 100 fetched gives 100, so up to
            // three more fetches follow. More tracks than the header also retries.
            while ((playlist == null || playlist.HeaderTrackCount != playlist.TrackList.Count) && attempt <= MaximumAttemptsCount)
            {
                // Cancellation only ends retrying. The playlist fetched so far is still used, and
                // a null one throws below.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                if (playlist != null)
                {
                    int diff = playlist.HeaderTrackCount - playlist.TrackList.Count;

                    if (diff > 0 && diff < PlaylistCountTolerance)
                    {
                        break;
                    }
                }

                attempt++;

                await WaitHelper.WaitRandomAsync().ConfigureAwait(false);
                playlist = await _youTubePlaylistProvider.GetYouTubePlaylistAsync(playlistId).ConfigureAwait(false);
            }

            if (playlist != null)
            {
                // The playlist's info carries no uploader, duration or preview, and its URL is
                // built from the id.
                var playlistInfo = new MediaSourceInfo(playlistId, playlist.Title, "", TimeSpan.Zero, "", string.Format(YoutubePlaylist, playlistId), MediaSourceType.Playlist);
                playlistNode.Name = playlist.Title;
                playlistNode.MediaSourceInfo = playlistInfo;

                foreach (YouTubeTrack track in playlist.TrackList)
                {
                    // Each track becomes a Single-type child with a watch URL built from its id,
                    // and the child starts checked.
                    var trackInfo = new MediaSourceInfo(track.Id, track.Title, track.Uploader, track.Duration, track.ThumbnailLink, string.Format(Youtube, track.Id), MediaSourceType.Single);
                    var video = new Node { Name = track.Title, MediaSourceInfo = trackInfo };
                    _dispatcherHelper.CheckBeginInvokeOnUI(() => playlistNode.Children.Add(video));
                }
            }
            else
            {
                // Caught by FillNodeCollectionAsync, which names the node after this message.
                throw new Exception("Can't parse playlist title/tracks");
            }
        }
    }
}
