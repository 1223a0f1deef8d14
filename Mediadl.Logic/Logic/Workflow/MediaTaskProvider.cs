/*
 * Keeps every download task in memory as decorators built from the repository's records, and
 * writes each change to both. The constructor loads all records and marks queued, downloading and
 * converting ones Paused. It builds a flat list in which each playlist or collection is followed
 * by its own tracks, and subscribes to delete and play messages. Adds, moves and deletes change
 * the repository and the list under one lock, then raise MediaTaskListChanged after the lock is
 * released. New tracks go to the download provider, and play requests are answered by choosing a
 * neighbouring track or by opening the file in the system's player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Convert.Models;
using Mediadl.Framework.Collections;
using Mediadl.Logic.Download;
using Mediadl.Logic.Download.Model.Decorators;
using Mediadl.Logic.Executor;
using Mediadl.Logic.Messages;
using Mediadl.Logic.Workflow.Enums;
using Mediadl.Logic.Workflow.Exceptions;
using Mediadl.Logic.Workflow.Models;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Models;
using Mediadl.Settings;
using Mediadl.Storage;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Workflow
{
    /// <summary>
    /// Every task (tracks, playlists, collections) in one flat list; a playlist's or collection's
    /// Children are the same objects as its tracks in the list.
    /// </summary>
    public class MediaTaskProvider : IMediaTaskProvider
    {
        /// <summary>
        /// Guards _tasks, the playlists' children and every repository write. RaiseListChanged is
        /// called only after this lock is released.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// At load and at add, a parent is placed right before its children, and those children are
        /// the very objects held in its Children. A move changes the grouping but not the position
        /// in this list.
        /// </summary>
        private readonly List<MediaTaskDecoratorBase> _tasks = new List<MediaTaskDecoratorBase>();
        private readonly IMediaTaskRepository _mediaTaskRepository;
        private readonly IMediaTaskDecoratorFactory _mediaTaskDecoratorFactory;
        private readonly IDownloadProvider _downloadProvider;
        private readonly IMessenger _messenger;
        private readonly IPlayerSettings _playerSettings;
        private readonly IShellExecutor _shellExecutor;
        private readonly IDownloadFileHelper _downloadFileHelper;

        public MediaTaskProvider(IMediaTaskRepository mediaTaskRepository, IMediaTaskDecoratorFactory mediaTaskDecoratorFactory, IDownloadProvider downloadProvider,
            IMessenger messenger, IPlayerSettings playerSettings, IShellExecutor shellExecutor, IDownloadFileHelper downloadFileHelper)
        {
            _mediaTaskRepository = mediaTaskRepository;
            _mediaTaskDecoratorFactory = mediaTaskDecoratorFactory;
            _downloadProvider = downloadProvider;
            _messenger = messenger;
            _playerSettings = playerSettings;
            _shellExecutor = shellExecutor;
            _downloadFileHelper = downloadFileHelper;

            // A download that was running when the program ended waits to be resumed.
            var records = _mediaTaskRepository.GetAll();
            // Status below Paused means Queued, Downloading or Converting by the enum's order.
            // None of these records is enqueued here, so each needs Resume, which requires Paused.
            foreach (var record in records.Where(w => w.Status < MediaTaskStatus.Paused))
                record.Status = MediaTaskStatus.Paused;
            // Starting from parent id 0 builds the top level and recurses into each playlist and
            // collection. A record whose ParentId matches no loaded playlist or collection is not
            // placed in the list.
            _tasks.AddRange(CreateDecorators(records, 0));

            _messenger.Register<RequestDeleteMediaTasksMessage>(this, OnRequestDelete);
            // Next and previous requests share PlaySibling, differing only in a step of +1 or -1.
            _messenger.Register<RequestPlayNextMediaTaskMessage>(this, m => PlaySibling(m.Current, 1));
            _messenger.Register<RequestPlayPreviousMediaTaskMessage>(this, m => PlaySibling(m.Current, -1));
            _messenger.Register<RequestPlayMediaTaskMessage>(this, OnRequestPlay);
        }

        public event EventHandler MediaTaskListChanged;

        public Task<IReadOnlyCollection<MediaTaskDecoratorBase>> GetTasksAsync()
        {
            // Returns an array copied under the lock, so callers can enumerate it while tasks are
            // added or deleted; the decorators in it are the shared ones, not copies.
            lock (_sync)
                return Task.FromResult<IReadOnlyCollection<MediaTaskDecoratorBase>>(_tasks.ToArray());
        }

        /// <summary>
        /// Searches a snapshot; the first match in list order wins.
        /// </summary>
        public async Task<MediaTaskDecoratorBase> GetTaskById(long id) => (await GetTasksAsync()).FirstOrDefault(w => w.Id == id);

        /// <summary>
        /// A playlist and one of its tracks can share a media id, so the first one in list order is
        /// returned, usually the playlist. Collections have no MediaId and never match.
        /// </summary>
        public async Task<MediaTaskDecoratorBase> GetTaskByMediaId(string mediaId, ConversionFormat format, bool isHd) =>
            (await GetTasksAsync()).FirstOrDefault(w => IsSame(w.MediaTask, mediaId, format, isHd));

        /// <summary>
        /// Stores a track, or a playlist with its tracks, and queues the tracks.
        /// </summary>
        public Task AddAsync(MediaSourceInfo info, ConversionFormat format, bool isHd)
        {
            var isPlaylist = info.Type == MediaSourceType.Playlist;
            // Every record made here gets the same format and quality; IsAudio is true for any
            // format other than VideoMp4.
            MediaTask ToRecord(MediaSourceInfo source, MediaTaskType type) => new MediaTask
            {
                Type = type,
                // A playlist's own state counts only while it has no tracks.
                Status = type == MediaTaskType.Single ? MediaTaskStatus.Queued : MediaTaskStatus.Completed,
                MediaId = source.Id,
                Url = source.Url,
                Title = source.Title,
                PreviewUrl = source.PreviewUrl,
                IsAudio = format != ConversionFormat.VideoMp4,
                Added = DateTime.UtcNow,
                ConversionFormat = format,
                ConversionParameters = new ConversionParameters { IsHd = isHd }
            };

            // A track and a playlist with the same media id, format and quality may coexist. Only
            // an existing task of the same kind throws ItemExistException, where a track is one
            // whose Children is null.
            lock (_sync)
                if (_tasks.Any(w => IsSame(w.MediaTask, info.Id, format, isHd) && (w.Children != null) == isPlaylist))
                    throw new ItemExistException();
            var record = ToRecord(info, isPlaylist ? MediaTaskType.Playlist : MediaTaskType.Single);
            // The new record becomes the parent, and each child source becomes a Single record
            // under it.
            var tasks = Add(record, info.Children.Select(w => ToRecord(w, MediaTaskType.Single)).ToArray());
            // Only tracks are queued; the playlist decorator itself, whose Children is not null,
            // is skipped.
            tasks.Where(w => w.Children == null).ForEach(w => _downloadProvider.Enqueue(w));
            return Task.CompletedTask;
        }

        public Task MoveToCollectionAsync(MediaTaskDecoratorBase track, MediaTaskDecoratorBase collection)
        {
            // The file is moved only if it exists on disk. Otherwise only the grouping changes,
            // and FilePath keeps its old value.
            if (File.Exists(track.FilePath))
            {
                // The helper gets the collection folder plus the track's file name and extension,
                // and the file is moved to whatever path it returns.
                var path = _downloadFileHelper.GetFilePath(collection.FilePath, Path.GetFileNameWithoutExtension(track.FilePath), Path.GetExtension(track.FilePath));
                File.Move(track.FilePath, path);
                track.Update(w => w.FilePath = path);
            }

            // The track leaves its old playlist or collection, if any, joins the new one, and its
            // new ParentId is saved. The collection must be a MediaTaskPlaylistDecorator, or the
            // cast throws after the file has already moved.
            lock (_sync)
            {
                (track.Parent as MediaTaskPlaylistDecorator)?.Remove(track);
                ((MediaTaskPlaylistDecorator)collection).Add(track);
                track.Update(w => w.ParentId = collection.Id);
                _mediaTaskRepository.Save();
            }
            RaiseListChanged();
            return Task.CompletedTask;
        }

        public Task AddCollectionAsync(string name, string path)
        {
            // The folder is created before the record, so a failure here leaves no record behind;
            // an existing folder is not an error for CreateDirectory.
            Directory.CreateDirectory(path);
            Add(new MediaTask { Type = MediaTaskType.Collection, Status = MediaTaskStatus.Completed, Title = name, FilePath = path, Added = DateTime.UtcNow });
            return Task.CompletedTask;
        }

        /// <summary>
        /// The parent is stored first, and only then are the children given its Id as ParentId and
        /// stored themselves.
        /// </summary>
        private MediaTaskDecoratorBase[] Add(MediaTask record, params MediaTask[] children)
        {
            MediaTaskDecoratorBase[] tasks;
            lock (_sync)
            {
                _mediaTaskRepository.Add(new[] { record });
                children.ForEach(w => w.ParentId = record.Id);
                _mediaTaskRepository.Add(children);
                // The records are rebuilt from parent id 0, so the new parent is found only while
                // its own ParentId is 0. The returned array lists the parent, then its children.
                tasks = CreateDecorators(new[] { record }.Concat(children).ToArray(), 0);
                _tasks.AddRange(tasks);
            }
            RaiseListChanged();
            return tasks;
        }

        /// <summary>
        /// A null MediaId never matches, even a null mediaId, so collections are never treated as
        /// duplicates or found by media id.
        /// </summary>
        private static bool IsSame(MediaTask task, string mediaId, ConversionFormat format, bool isHd) =>
            task.MediaId != null && task.MediaId == mediaId && task.ConversionFormat == format && task.ConversionParameters.IsHd == isHd;

        /// <summary>
        /// Takes the records under parentId. A playlist or collection is built with its own
        /// children, found recursively, while a track gets null, and each is flattened into itself
        /// followed by its children. Example: P (id 5, parent 0) and T (id 6, parent 5) give [P,
        /// T], with T also in P.Children.
        /// </summary>
        private MediaTaskDecoratorBase[] CreateDecorators(IReadOnlyCollection<MediaTask> records, long parentId) =>
            records.Where(w => w.ParentId == parentId)
                   .Select(w => _mediaTaskDecoratorFactory.Create(w, w.Type == MediaTaskType.Single ? null : CreateDecorators(records, w.Id)))
                   .SelectMany(WithChildren)
                   .ToArray();

        /// <summary>
        /// Goes one level only: the task, then its direct Children. A track yields only itself.
        /// </summary>
        private static IEnumerable<MediaTaskDecoratorBase> WithChildren(MediaTaskDecoratorBase task) => new[] { task }.Concat(task.Children ?? new MediaTaskDecoratorBase[0]);

        private void RaiseListChanged() => MediaTaskListChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Removes the tasks (a playlist or collection with its tracks), stops their downloads and
        /// playback. The downloaded files stay.
        /// </summary>
        private void OnRequestDelete(RequestDeleteMediaTasksMessage message)
        {
            // Null entries are dropped, and a playlist brings its tracks along. Distinct makes
            // sure a track sent both alone and under its playlist is handled once.
            var removed = message.MediaTasks.Where(w => w != null)
                                 .SelectMany(WithChildren)
                                 .Distinct().ToArray();
            // Only tracks have downloads and playback to stop; these calls are made before the
            // lock is taken.
            foreach (var task in removed.Where(w => w.Children == null))
            {
                _downloadProvider.Cancel(task);
                _messenger.Send(new RequestStopPlaybackMediaTaskMessage(task));
            }

            lock (_sync)
            {
                foreach (var task in removed)
                {
                    (task.Parent as MediaTaskPlaylistDecorator)?.Remove(task);
                    _tasks.Remove(task);
                }
                _mediaTaskRepository.Remove(removed.Select(w => w.Id));
            }

            RaiseListChanged();
        }

        /// <summary>
        /// Plays the next (or previous) playable track of the current one's playlist, or of the
        /// tracks in none, newest first as the downloads list shows them.
        /// </summary>
        private void PlaySibling(MediaTaskDecoratorBase current, int step)
        {
            MediaTaskDecoratorBase[] tracks;
            lock (_sync)
                tracks = (current?.Parent?.Children ?? _tasks.Where(w => w.Parent == null).OrderByDescending(w => w.Added).ToArray())
                    .Where(w => w == current || w.Children == null && w.CanPlay()).ToArray();

            // Example: with [A, B, C] and current B, step 1 gives index 2 (C) and step -1 gives 0
            // (A). With current C, step 1 gives 3, out of range, so nothing is sent. A current not
            // in the array gives position -1 and also sends nothing.
            var position = Array.IndexOf(tracks, current);
            var index = position + step;
            if (position >= 0 && index >= 0 && index < tracks.Length)
                _messenger.Send(new RequestPlayMediaTaskMessage(tracks[index]));
        }

        /// <summary>
        /// With an external player set, the player panel ignores the request; the system's player opens the file.
        /// </summary>
        private void OnRequestPlay(RequestPlayMediaTaskMessage message)
        {
            // A null task fails the == true test. CanPlay requires Completed status and a
            // non-blank file path.
            if (_playerSettings.IsExternalPlayer && message.MediaTask?.CanPlay() == true)
                _shellExecutor.Execute(message.MediaTask.FilePath);
        }
    }
}
