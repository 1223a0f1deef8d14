/*
 * Runs the link check, host media info, YouTube search, playlist, channel and download-info
 * services against the local server shared by the ServiceHost collection. It checks what they
 * return for known media, and that unknown media give null, false or
 * VideoHostNotResolvedException. The constructor builds one WebClientProvider from settings whose
 * service address is the fixture's server. It also builds one HostUrlResolver over the seven
 * hosts, and every test here reuses both. Each test calls the services directly and waits for
 * their answers, with no UI involved.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Mediadl.Convert.Models;
using Mediadl.Logic.Network;
using Mediadl.Logic.UrlChecker;
using Mediadl.MediaSources;
using Mediadl.MediaSources.Dailymotion;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Exceptions;
using Mediadl.MediaSources.Facebook;
using Mediadl.MediaSources.Instagram;
using Mediadl.MediaSources.Soundcloud;
using Mediadl.MediaSources.TikTok;
using Mediadl.MediaSources.Vimeo;
using Mediadl.MediaSources.YouTube;
using Mediadl.MediaSources.YouTube.Logic;
using Xunit;
using static Mediadl.MediaSources.Enums.MediaSourceHostType;
using static Mediadl.MediaSources.Enums.MediaSourceUrlCheckResult;

namespace MediaDownloader.Tests
{
    // Ids of the test media: README, "ServiceHost". VideoDownloader, NodeFiller and ConvertViewModel name WPF types
    // (IViewService, IDispatcherHelper, the dialog): these tests drive the services they call.
    [Collection(ServiceHostCollection.Name)]
    public class MediaTests
    {
        /// <summary>
        /// One client provider for every host, provider and selector in this class, so all their
        /// requests use the fixture's settings.
        /// </summary>
        private readonly WebClientProvider _web;
        private readonly HostUrlResolver _resolver;

        public MediaTests(ServiceHostFixture host)
        {
            _web = new WebClientProvider(host.CreateSettings());
            // The resolver gets one instance of each host, all sharing _web, and the tests pick
            // among them through GetHostByUrl and the URL checker.
            _resolver = new HostUrlResolver(new YoutubeHost(_web), new VimeoHost(_web), new DailymotionHost(_web), new SoundcloudHost(_web),
                new InstagramHost(_web), new FacebookHost(_web), new TikTokHost(_web));
        }

        // The link check of the clipboard and the download box: a video with its title, a short link followed,
        // the YouTube link kinds that only YouTube offers.
        [Theory]
        [InlineData("https://www.youtube.com/watch?v=803S1fziGiJ", Youtube, Video, "Alpha Song")]
        [InlineData("https://fb.watch/KWdSYz133an/", Facebook, Video, "Echo Song")]
        [InlineData("https://www.youtube.com/playlist?list=PLY1vfLhjRNicuWRrQ", Youtube, YouTubePlaylist, null)]
        [InlineData("https://www.youtube.com/@test-channel", Youtube, YouTubeChannel, null)]
        [InlineData("https://www.youtube.com/user/test-channel", Youtube, YouTubeUser, null)]
        public async Task LinkCheckKnowsEachHostsLinks(string url, MediaSourceHostType host, MediaSourceUrlCheckResult type, string title)
        {
            // A new checker per call, so no state from another case can affect the result.
            var result = await new VideoUrlChecker(_resolver).CheckUrlAsync(url);

            // Comparing one tuple reports host, media type and title together when any of them
            // differs. The expected null title also holds when MediaInfo itself is null, as the ?.
            // turns that into null.
            Assert.Equal((host, type, title), (result.HostType, result.MediaType, result.MediaInfo?.Title));
        }

        /// <summary>
        /// Each of these links must yield a null result rather than an exception: a host outside
        /// the resolver, an id the server does not know, and a YouTube page that is not a video,
        /// playlist, channel or user.
        /// </summary>
        [Theory]
        [InlineData("https://example.com/watch?v=803S1fziGiJ")]
        [InlineData("https://vimeo.com/1")]
        [InlineData("https://fb.watch/unknown/")]
        [InlineData("https://www.youtube.com/results?search_query=song")]
        public async Task LinkCheckRefusesUnknownLinks(string url)
        {
            Assert.Null(await new VideoUrlChecker(_resolver).CheckUrlAsync(url));
        }

        // What VideoDownloader.DownloadDirect puts into the task, and what it reports for an item the host does not know.
        [Fact]
        public async Task MediaInfoOfAVideoLink()
        {
            // The host is chosen by the link alone, and the same link is then asked for its media
            // info.
            var host = _resolver.GetHostByUrl("https://www.dailymotion.com/video/x97df344d4c46");
            var info = await host.GetSourceMediaInfoAsync("https://www.dailymotion.com/video/x97df344d4c46");

            Assert.Equal(("Charlie Clip", "Test Channel"), (info.Title, info.Uploader));
            Assert.True(info.Duration.TotalSeconds > 0);
            // The id read back from the returned Url must equal the id in the original link, so
            // the host's id parsing and the Url it reports agree.
            Assert.Equal("x97df344d4c46", host.GetIdFromUrl(info.Url));
            // A plain HttpClient fetches the preview, so PreviewSource must be an absolute address
            // that answers with data.
            Assert.NotEmpty(await new HttpClient().GetByteArrayAsync(info.PreviewSource));
            // An id the server does not know makes the media info call throw instead of returning
            // null.
            await Assert.ThrowsAsync<VideoHostNotResolvedException>(() => host.GetSourceMediaInfoAsync("https://www.dailymotion.com/video/x1"));
        }

        // Search from the download box: the first page, then the next pages on scroll until the last.
        [Fact]
        public async Task SearchPagesOnToTheLastResult()
        {
            var provider = new YouTubeSearchProvider(_web);
            // The fixture starts the server with a search page size of 2, so each page holds two
            // items.
            var first = await provider.GetSearchResultAsync("song");
            // The next page is requested only with the token taken from the first page.
            var second = await provider.GetSearchNextResultAsync(first.NextLinkData);

            Assert.Equal(new[] { "Echo Song", "Delta Song" }, first.Items.Select(i => i.Title));
            Assert.Equal(new[] { "Alpha Song", "Bravo Song" }, second.Items.Select(i => i.Title));
            // The four results fit in exactly two pages, so the second page carries no token and
            // marks the end.
            Assert.Null(second.NextLinkData);
            // A search result's Url must pass its own host's CheckUrl as a Video, so it can be
            // downloaded like a pasted link.
            Assert.Equal(Video, _resolver.GetHostByUrl(second.Items.First().Url).CheckUrl(second.Items.First().Url));
        }

        // What the convert dialog's NodeFiller and ConvertViewModel read of a playlist.
        [Fact]
        public async Task PlaylistHasItsHeaderCountAndTracks()
        {
            var provider = new YouTubePlaylistProvider(_web);
            var playlist = await provider.GetYouTubePlaylistAsync("PLY1vfLhjRNicuWRrQ");

            // HeaderTrackCount of 3 matches the three ids of the track list below.
            Assert.Equal(("Morning Playlist", 3), (playlist.Title, playlist.HeaderTrackCount));
            Assert.Equal(new[] { "803S1fziGiJ", "OyVAK9W94Oy", "l980TUxG4N7" }, playlist.TrackList.Select(t => t.Id));
            Assert.Equal("Morning Playlist", await provider.GetYouTubePlaylistTitleAsync("PLY1vfLhjRNicuWRrQ"));
            // An unknown playlist gives false and then null, without an exception.
            Assert.False(await provider.PlaylistCanBeParsedAsync("PLunknown"));
            Assert.Null(await provider.GetYouTubePlaylistAsync("PLunknown"));
        }

        [Theory]
        [InlineData("https://www.youtube.com/@test-channel")]
        [InlineData("https://www.youtube.com/user/test-channel/videos")]
        public async Task ChannelListsItsPlaylists(string url)
        {
            // GetPlayListsFromPage returns playlist links, from which GetPlaylistIdFromUrl takes
            // the ids. Both the @handle page and the /user/.../videos page of the same channel
            // must list the same two playlists in the same order.
            var playlists = await new YouTubePlaylistProvider(_web).GetPlayListsFromPage(url);

            Assert.Equal(new[] { "PLUGh1Gf4OOImHzGVu", "PLY1vfLhjRNicuWRrQ" }, playlists.Select(YoutubeUrlValidator.GetPlaylistIdFromUrl));
        }

        [Fact]
        public async Task ChannelTitleAndUnknownChannel()
        {
            // The second argument is null in both calls. An unknown channel gives a null title
            // here.
            Assert.Equal("Other Channel", await new YouTubeChannelProvider(_web).GetChannelTitleAsync("@other-channel", null, YouTubeChannel));
            Assert.Null(await new YouTubeChannelProvider(_web).GetChannelTitleAsync("@nobody", null, YouTubeChannel));
            // Asking for an unknown channel's playlist page throws, unlike the title call above.
            await Assert.ThrowsAsync<VideoHostNotResolvedException>(() =>
                new YouTubePlaylistProvider(_web).GetPlayListsFromPage("https://www.youtube.com/@nobody"));
        }

        // The file a download fetches is of the kind its extension names.
        [Theory]
        [InlineData("https://www.youtube.com/watch?v=l980TUxG4N7", ConversionFormat.Mp3, ".mp3", TagLib.MediaTypes.Audio)]
        [InlineData("https://soundcloud.com/test-channel/alpha-song", ConversionFormat.Audio, ".m4a", TagLib.MediaTypes.Audio)]
        [InlineData("https://soundcloud.com/test-channel/alpha-song", ConversionFormat.VideoMp4, ".mp4", TagLib.MediaTypes.Audio | TagLib.MediaTypes.Video)]
        public async Task DownloadInfoGivesTheFileInTheFormat(string url, ConversionFormat format, string extension, TagLib.MediaTypes types)
        {
            // The final true is the isHd flag of GetDownloadInfoAsync.
            var info = await new VideoDownloadInfoSelector(_resolver, _web).GetDownloadInfoAsync(url, format, true);
            // The file name takes the extension the selector reported, and TagLib.File.Create
            // picks its reader by that extension.
            var path = Path.Combine(TestFolder.Create(), "file" + info.FileExtension);
            File.WriteAllBytes(path, await new HttpClient().GetByteArrayAsync(info.Url));

            Assert.Equal(extension, info.FileExtension);
            // MediaTypes is a flag set: the Mp3 and Audio formats must hold audio only, while
            // VideoMp4 from the same SoundCloud link must hold both audio and video.
            using (var file = TagLib.File.Create(path))
                Assert.Equal(types, file.Properties.MediaTypes);
            // A link on a host outside the resolver makes the selector throw for every format.
            await Assert.ThrowsAsync<VideoHostNotResolvedException>(() =>
                new VideoDownloadInfoSelector(_resolver, _web).GetDownloadInfoAsync("https://example.com/a.mp3", format, true));
        }
    }
}
