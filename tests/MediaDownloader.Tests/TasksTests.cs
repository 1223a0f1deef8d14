/*
 * Runs the task store and the download queue together, wired as Program wires them. The store is
 * JSON in a folder per test, and media come either from the fixture server or from a selector that
 * never answers. Records are written straight into the store through Store() and then read by a
 * freshly built Program, which is how a restart is shown. Until polls a condition while downloads
 * run on their own. The tests cover a full download, resuming versus restarting a partial file,
 * and the resume and retry rules. They also cover persistence, moving a track into a collection,
 * deleting a playlist, and next and previous play.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Convert.Models;
using Mediadl.JsonStorage;
using Mediadl.Logic.Download;
using Mediadl.Logic.Download.Model.Decorators;
using Mediadl.Logic.Executor;
using Mediadl.Logic.Messages;
using Mediadl.Logic.Network;
using Mediadl.Logic.Workflow;
using Mediadl.Logic.Workflow.Enums;
using Mediadl.Logic.Workflow.Exceptions;
using Mediadl.Logic.Workflow.Models;
using Mediadl.MediaSources;
using Mediadl.MediaSources.Dailymotion;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Facebook;
using Mediadl.MediaSources.Instagram;
using Mediadl.MediaSources.Models;
using Mediadl.MediaSources.Soundcloud;
using Mediadl.MediaSources.TikTok;
using Mediadl.MediaSources.Vimeo;
using Mediadl.MediaSources.YouTube;
using Mediadl.MediaSources.YouTube.Logic;
using Mediadl.Settings;
using Mediadl.Storage;
using Mediadl.Storage.Builders;
using Mediadl.Storage.Models;
using Xunit;

namespace MediaDownloader.Tests
{
    // VideoDownloader and DownloadViewModel name WPF types (IViewService, IDispatcherHelper): these tests take the
    // steps VideoDownloader.DownloadDirect and the Download page take with the task store and the download queue.
    [Collection(ServiceHostCollection.Name)]
    public class TasksTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own empty store folder.
        /// </summary>
        private readonly string _storeFolder = TestFolder.Create();
        private readonly ServiceHostFixture _host;
        private readonly AppSettingsProvider _settings;

        public TasksTests(ServiceHostFixture host)
        {
            _host = host;
            _settings = host.CreateSettings();
        }

        [Fact]
        public async Task ALinkBecomesAFinishedFileInTheChosenFormat()
        {
            // The real selector downloads from the fixture server, and its YouTube host also
            // supplies the media info below.
            var program = Start(Selector(out var youtube));
            const string url = "https://youtu.be/l980TUxG4N7";
            var media = await youtube.GetSourceMediaInfoAsync(url);
            var id = youtube.GetIdFromUrl(url);
            // Nothing is stored for this id and format before AddAsync.
            Assert.Null(await program.Tasks.GetTaskByMediaId(id, ConversionFormat.Mp3, false));

            await program.Tasks.AddAsync(new MediaSourceInfo(id, media.Title, media.Uploader, media.Duration, media.PreviewSource, media.Url, MediaSourceType.Video),
                ConversionFormat.Mp3, false);

            var task = await program.Tasks.GetTaskByMediaId(id, ConversionFormat.Mp3, false);
            await Until(() => task.Status == MediaTaskStatus.Completed);
            // The finished file is named by the media title, in the download path of the settings.
            Assert.Equal(Path.Combine(_settings.AppSettings.Download.DownloadPath, "Charlie Clip.mp3"), task.FilePath);
            Assert.Equal(TagLib.MediaTypes.Audio, TagLib.File.Create(task.FilePath).Properties.MediaTypes);
            Assert.True(task.CanPlay() && !task.CanResume() && !task.CanRetry());
            // One completed download is counted, and none are left in the queue.
            Assert.Equal(1, program.Parameters.Completed);
            Assert.Equal(0, program.Downloads.GetTotalDownloadsCount());
        }

        [Theory]
        [InlineData(MediaTaskStatus.Downloading, true)]
        [InlineData(MediaTaskStatus.Failed, false)]
        public async Task AStoppedDownloadResumesItsPartialFileAndAFailedOneStartsAnew(MediaTaskStatus state, bool keepsPart)
        {
            // Puts the temp part file in the download folder, where the test places one below.
            _settings.AppSettings.Download.IsTempInDownloadFolder = true;
            // The whole file, fetched directly from the server, is what a fresh download must
            // equal.
            var whole = await new HttpClient().GetByteArrayAsync(_host.BaseAddress + "media/youtube/803S1fziGiJ/file?format=Mp3&hd=false");
            var record = new MediaTask { Status = state, MediaId = "803S1fziGiJ", Url = "https://youtu.be/803S1fziGiJ", Title = "Alpha Song", Added = DateTime.UtcNow };
            Store().Add(new[] { record });
            // The part file is named from the record's Id and the Ticks of its Added time, and
            // holds 100 zero bytes.
            File.WriteAllBytes(Path.Combine(_settings.AppSettings.Download.DownloadPath, $"{record.Id}-{record.Added.Ticks}.part"), new byte[100]);
            var task = await Start(Selector(out _)).Tasks.GetTaskById(record.Id);

            // Both calls are made. Only Resume applies to Downloading and only Retry to Failed, so
            // each case starts once.
            task.Resume();
            task.Retry();

            await Until(() => task.Status == MediaTaskStatus.Completed);
            // A resumed file keeps its 100 zero bytes, followed by the server's bytes from offset
            // 100. A retried file equals the whole download.
            Assert.Equal(keepsPart ? new byte[100].Concat(whole.Skip(100)) : whole, File.ReadAllBytes(task.FilePath));
        }

        [Theory]
        // stored states of a track, or of a playlist's tracks -> what VideoDownloader may do with it
        [InlineData(new[] { MediaTaskStatus.Paused }, true, false)]
        [InlineData(new[] { MediaTaskStatus.Failed }, false, true)]
        [InlineData(new[] { MediaTaskStatus.Completed }, false, false)]
        [InlineData(new[] { MediaTaskStatus.Completed, MediaTaskStatus.Failed }, false, true)]
        [InlineData(new[] { MediaTaskStatus.Failed, MediaTaskStatus.Queued }, true, false)]
        public async Task ResumeAndRetryFollowTheStoredState(MediaTaskStatus[] states, bool canResume, bool canRetry)
        {
            // Several states stand for a playlist's tracks, and a single state for a lone track.
            var isPlaylist = states.Length > 1;
            var records = states.Select(w => new MediaTask { Status = w, MediaId = w.ToString(), ParentId = isPlaylist ? 1 : 0 }).ToList();
            // The playlist record goes first, so the children's ParentId of 1 points at it.
            if (isPlaylist)
                records.Insert(0, new MediaTask { Type = MediaTaskType.Playlist, MediaId = "list" });
            Store().Add(records);

            // A download that was running when the program ended can resume after a restart.
            var program = Start();
            // records[0] is the playlist or the lone track. It is looked up by MediaId with Mp3
            // and non-HD.
            var task = await program.Tasks.GetTaskByMediaId(records[0].MediaId, ConversionFormat.Mp3, false);

            Assert.Equal(canResume, task.CanResume());
            Assert.Equal(canRetry, task.CanRetry());

            task.Resume();
            task.Retry();
            // A task that can resume or retry starts exactly one download, since a held selector
            // never finishes it. Otherwise nothing is queued.
            var started = canResume || canRetry ? 1 : 0;
            Assert.Equal(started, program.Downloads.GetTotalDownloadsCount());
            // A lone track has no Children, so it is counted itself.
            await Until(() => (task.Children ?? new[] { task }).Count(w => w.Status == MediaTaskStatus.Downloading) == started);
        }

        [Fact]
        public async Task TasksAndCollectionsAreKeptAcrossARestartOfTheStore()
        {
            var program = Start();
            var listChanges = 0;
            program.Tasks.MediaTaskListChanged += (s, e) => listChanges++;

            // VideoMp4 with the HD flag set.
            await program.Tasks.AddAsync(Playlist("pl", "Morning Playlist", "a", "b"), ConversionFormat.VideoMp4, true);
            await program.Tasks.AddCollectionAsync("Rock", Path.Combine(_settings.AppSettings.Download.DownloadPath, "Rock"));
            // A second playlist with the same id throws ItemExistException.
            await Assert.ThrowsAsync<ItemExistException>(() => program.Tasks.AddAsync(Playlist("pl", "Again"), ConversionFormat.VideoMp4, true));

            var restarted = await Start().Tasks.GetTasksAsync();
            var playlist = restarted.Single(w => w.Type == MediaTaskType.Playlist);
            // The two successful adds each raise MediaTaskListChanged, and the rejected one does
            // not.
            Assert.Equal(2, listChanges);
            // Four tasks are read back: the playlist, its two tracks and the collection. The
            // children also appear in the flat list.
            Assert.Equal(4, restarted.Count);
            Assert.Equal(new[] { "a", "b" }, playlist.Children.Select(w => w.MediaTask.MediaId));
            Assert.All(playlist.Children, w => Assert.Contains(w, restarted));
            // The tracks keep the HD flag and the video format, and are resumable after the
            // restart.
            Assert.All(playlist.Children, w => Assert.True(w.CanResume() && w.ConversionParameters.IsHd && !w.IsAudio));
            Assert.True(Directory.Exists(restarted.Single(w => w.Type == MediaTaskType.Collection).FilePath));
        }

        [Fact]
        public async Task ATrackMovesIntoACollectionWithItsFile()
        {
            var file = Path.Combine(_settings.AppSettings.Download.DownloadPath, "Alpha Song.mp3");
            File.WriteAllText(file, "mp3");
            // The playlist is stored first and gets Id 1, which the completed track names as its
            // parent.
            Store().Add(new[] { new MediaTask { Type = MediaTaskType.Playlist }, new MediaTask { Status = MediaTaskStatus.Completed, ParentId = 1, FilePath = file } });
            var program = Start();
            var folder = Path.Combine(_settings.AppSettings.Download.DownloadPath, "Rock");
            await program.Tasks.AddCollectionAsync("Rock", folder);
            var tasks = await program.Tasks.GetTasksAsync();
            var track = tasks.Single(w => w.FilePath == file);
            var collection = tasks.Single(w => w.Type == MediaTaskType.Collection);

            // Moving changes the track's parent and moves its file into the collection folder.
            await program.Tasks.MoveToCollectionAsync(track, collection);

            Assert.Same(track, Assert.Single(collection.Children));
            Assert.Empty(tasks.Single(w => w.Type == MediaTaskType.Playlist).Children);
            Assert.Equal(Path.Combine(folder, "Alpha Song.mp3"), track.FilePath);
            Assert.True(File.Exists(track.FilePath) && !File.Exists(file));
            // A restarted store returns the track under the collection with its new path.
            var restarted = await Start().Tasks.GetTaskById(collection.Id);
            Assert.Equal(track.FilePath, Assert.Single(restarted.Children).FilePath);
        }

        [Fact]
        public async Task DeletingAPlaylistRemovesAndStopsItsTracksAndStartsTheNextInTheQueue()
        {
            // With one download allowed, only one of the three tracks runs. The held selector
            // keeps it running, and the other two stay queued.
            _settings.AppSettings.Download.MaxDownloads = 1;
            var program = Start();
            await program.Tasks.AddAsync(Playlist("pl", "Evening", "a", "b"), ConversionFormat.Mp3, false);
            await program.Tasks.AddAsync(Track("c"), ConversionFormat.Mp3, false);
            var tasks = await program.Tasks.GetTasksAsync();
            var stopped = new List<MediaTaskDecoratorBase>();
            var counts = new List<int>();
            program.Messenger.Register<RequestStopPlaybackMediaTaskMessage>(this, m => stopped.Add(m.MediaTask), true);
            program.Downloads.DownloadQueueChanged += (s, e) => counts.Add(e.TotalDownloadCount);
            await Until(() => tasks.Count(w => w.Status == MediaTaskStatus.Downloading && w.Children == null) == 1);
            Assert.Equal(2, tasks.Count(w => w.Status == MediaTaskStatus.Queued));

            // The list holds the playlist and a null entry, and the null must be ignored.
            program.Messenger.Send(new RequestDeleteMediaTasksMessage(new[] { tasks.First(w => w.Children != null), null }));

            var left = Assert.Single(await program.Tasks.GetTasksAsync());
            // Each deleted track gets a stop-playback request, in playlist order.
            Assert.Equal(new[] { "a", "b" }, stopped.Select(w => w.MediaTask.MediaId));
            // With the playlist gone, the queue's total drops to one and the lone track c takes
            // the free slot.
            await Until(() => counts.Last() == 1 && left.Status == MediaTaskStatus.Downloading);
            Assert.Single(await Start().Tasks.GetTasksAsync());
        }

        [Fact]
        public async Task NextAndPreviousStayInThePlaylistAndSkipUnplayableTracks()
        {
            // Playlist Id 1 holds t0 (completed), t1 (failed) and t2 (completed). "other" is a
            // completed track outside it.
            var records = new[] { MediaTaskStatus.Completed, MediaTaskStatus.Failed, MediaTaskStatus.Completed }
                .Select((w, i) => new MediaTask { Status = w, ParentId = 1, FilePath = "t" + i }).ToList();
            records.Insert(0, new MediaTask { Type = MediaTaskType.Playlist });
            records.Add(new MediaTask { Status = MediaTaskStatus.Completed, FilePath = "other" });
            Store().Add(records);
            var program = Start();
            var tracks = (await program.Tasks.GetTaskById(1)).Children;
            var played = new List<string>();
            program.Messenger.Register<RequestPlayMediaTaskMessage>(this, m => played.Add(m.MediaTask.FilePath), true);

            // The four requests go as follows. Next from t0 skips the failed t1 and plays t2. Next
            // from t2 stops at the end rather than playing "other". Previous from t2 plays t0.
            // Previous from t0 plays nothing.
            program.Messenger.Send(new RequestPlayNextMediaTaskMessage(tracks[0]));
            program.Messenger.Send(new RequestPlayNextMediaTaskMessage(tracks[2]));
            program.Messenger.Send(new RequestPlayPreviousMediaTaskMessage(tracks[2]));
            program.Messenger.Send(new RequestPlayPreviousMediaTaskMessage(tracks[0]));

            Assert.Equal(new[] { "t2", "t0" }, played);
        }

        /// <summary>
        /// By default the held selector is used, so started downloads stay running.
        /// </summary>
        private Program Start(IVideoDownloadInfoSelector selector = null) => new Program(_storeFolder, _settings, selector ?? new HeldSelector());

        private IVideoDownloadInfoSelector Selector(out YoutubeHost youtube)
        {
            var web = new WebClientProvider(_settings);
            youtube = new YoutubeHost(web);
            return new VideoDownloadInfoSelector(new HostUrlResolver(youtube, new VimeoHost(web), new DailymotionHost(web), new SoundcloudHost(web),
                new InstagramHost(web), new FacebookHost(web), new TikTokHost(web)), web);
        }

        /// <summary>
        /// A separate repository on the same folder writes records before a Program reads them.
        /// </summary>
        private IMediaTaskRepository Store() =>
            new MediaTaskRepository(new MediaContextFactory(new JsonStorageProvider(), new RepositoryPathBuilder(_storeFolder)));

        private static MediaSourceInfo Track(string id) => new MediaSourceInfo(id, "Track " + id, null, TimeSpan.Zero, null, "https://youtu.be/" + id, MediaSourceType.Single);

        /// <summary>
        /// Each track id becomes a single track through Track.
        /// </summary>
        private static MediaSourceInfo Playlist(string id, string title, params string[] trackIds) =>
            new MediaSourceInfo(id, title, null, TimeSpan.Zero, null, null, MediaSourceType.Playlist, trackIds.Select(Track).ToArray());

        /// <summary>
        /// The condition is polled up to 200 times, 50 ms apart, so about ten seconds. The final
        /// assert reports a condition that never became true.
        /// </summary>
        internal static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        // The task store and the download queue, joined as Locator joins them.
        internal sealed class Program
        {
            /// <summary>
            /// Messenger and Parameters come from property initializers, which run before this
            /// body, so they are set when passed in.
            /// </summary>
            public Program(string storeFolder, AppSettingsProvider settings, IVideoDownloadInfoSelector selector)
            {
                var repository = new MediaTaskRepository(new MediaContextFactory(new JsonStorageProvider(), new RepositoryPathBuilder(storeFolder)));
                // The queue and the task provider share one repository and one Messenger, so
                // deletes and moves reach both.
                Downloads = new DownloadProvider(selector, settings.AppSettings.Download, repository, Parameters, new DownloadFileHelper());
                Tasks = new MediaTaskProvider(repository, new MediaTaskDecoratorFactory(Messenger, Downloads), Downloads, Messenger, settings.AppSettings.Player,
                    new ShellExecutor(new WebClientProvider(settings)), new DownloadFileHelper());
            }

            public IMessenger Messenger { get; } = new Messenger();
            public CountingParameters Parameters { get; } = new();
            public DownloadProvider Downloads { get; }
            public MediaTaskProvider Tasks { get; }
        }

        // Licensing's part; here it only counts.
        internal sealed class CountingParameters : IDownloadParameters
        {
            /// <summary>
            /// Completed is a field so that Interlocked can increment it by ref, as downloads may
            /// complete on other threads.
            /// </summary>
            public int Completed;
            public int FreeDownloadsLeft => 0;
            public event EventHandler FreeDownloadsLeftChanged { add { } remove { } }
            public bool IsSpeedFaked => false;
            public void CountCompletedDownload() => Interlocked.Increment(ref Completed);
        }

        // A media host that never answers, so downloads stay running.
        private sealed class HeldSelector : IVideoDownloadInfoSelector
        {
            public async Task<VideoDownloadInfo> GetDownloadInfoAsync(string mediaUrl, ConversionFormat format, bool isHd, CancellationToken cancellationToken = default)
            {
                // The delay with an infinite timeout ends only when the token is cancelled, which
                // throws TaskCanceledException. The return is never reached.
                await Task.Delay(Timeout.Infinite, cancellationToken);
                return null;
            }
        }
    }
}
