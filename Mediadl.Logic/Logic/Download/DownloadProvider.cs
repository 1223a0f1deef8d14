/*
 * Keeps a waiting list and a map of running downloads with their cancellation sources, both
 * guarded by one lock. Enqueue adds a task and calls StartWaiting, which moves tasks from the head
 * of the list into the map while slots are free and starts DownloadAsync for each on the thread
 * pool. A download resolves the media URL, streams it into a partial file, moves that file into
 * the target folder and marks the task completed. However a download ends, it leaves the map and
 * calls StartWaiting, which pulls in the next task. Each status change is saved through the
 * repository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Mediadl.Logic.Download.Model;
using Mediadl.Logic.Workflow.Enums;
using Mediadl.Logic.Workflow.Models;
using Mediadl.MediaSources.YouTube.Logic;
using Mediadl.Settings;
using Mediadl.Storage;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Download
{
    /// <summary>
    /// Downloads the queued tracks into the download folder, at most MaxDownloads at once.
    /// </summary>
    public class DownloadProvider : IDownloadProvider
    {
        /// <summary>
        /// A single HttpClient is shared by all downloads and instances, so connections are reused.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        /// <summary>
        /// Guards _waiting and _running; every read or change of either collection takes this lock.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// First in, first out: StartWaiting always takes index 0.
        /// </summary>
        private readonly List<MediaTaskDecoratorBase> _waiting = new List<MediaTaskDecoratorBase>();
        /// <summary>
        /// The token source lets Cancel stop that one download.
        /// </summary>
        private readonly Dictionary<MediaTaskDecoratorBase, CancellationTokenSource> _running = new Dictionary<MediaTaskDecoratorBase, CancellationTokenSource>();
        private readonly IVideoDownloadInfoSelector _videoDownloadInfoSelector;
        private readonly IDownloadSettings _downloadSettings;
        private readonly IMediaTaskRepository _mediaTaskRepository;
        private readonly IDownloadParameters _downloadParameters;
        private readonly IDownloadFileHelper _downloadFileHelper;

        public DownloadProvider(IVideoDownloadInfoSelector videoDownloadInfoSelector, IDownloadSettings downloadSettings, IMediaTaskRepository mediaTaskRepository,
            IDownloadParameters downloadParameters, IDownloadFileHelper downloadFileHelper)
        {
            _videoDownloadInfoSelector = videoDownloadInfoSelector;
            _downloadSettings = downloadSettings;
            _mediaTaskRepository = mediaTaskRepository;
            _downloadParameters = downloadParameters;
            _downloadFileHelper = downloadFileHelper;
        }

        public event EventHandler<DownloadQueueChangedEventArgs> DownloadQueueChanged;

        public int GetTotalDownloadsCount()
        {
            lock (_sync)
                return _waiting.Count + _running.Count;
        }

        public void Enqueue(MediaTaskDecoratorBase task, bool restart = false)
        {
            lock (_sync)
            {
                // A task that is already waiting or running is ignored, including its restart
                // flag, so a second Enqueue never starts a second download.
                if (_waiting.Contains(task) || _running.ContainsKey(task))
                    return;
                _waiting.Add(task);
            }

            // Deleting the partial file makes DownloadAsync start from zero instead of sending a
            // Range request.
            if (restart)
                DeletePartFile(task);
            Update(task, w => w.Status = MediaTaskStatus.Queued);
            StartWaiting();
        }

        public void Cancel(MediaTaskDecoratorBase task)
        {
            CancellationTokenSource cancellation;
            lock (_sync)
            {
                _waiting.Remove(task);
                // TryGetValue leaves cancellation null when the task is not running; removing a
                // task that is not waiting changes nothing.
                _running.TryGetValue(task, out cancellation);
            }

            // A running download drops its partial file once it stops.
            if (cancellation != null)
                cancellation.Cancel();
            else
                DeletePartFile(task);
            // Raised even when the task was in neither collection.
            RaiseQueueChanged();
        }

        private void StartWaiting()
        {
            lock (_sync)
            {
                // Math.Max keeps at least one slot, so a MaxDownloads of 0 still downloads one at
                // a time. For example, MaxDownloads 2 with 5 waiting moves 2 into running. The
                // setting is read on each pass, so a change applies at the next call.
                while (_waiting.Count > 0 && _running.Count < Math.Max(1, _downloadSettings.MaxDownloads))
                {
                    var task = _waiting[0];
                    var cancellation = new CancellationTokenSource();
                    _waiting.RemoveAt(0);
                    // The task joins _running before its download starts, so a Cancel that comes
                    // right after finds its token.
                    _running.Add(task, cancellation);
                    // Not awaited; the finally block in DownloadAsync frees the slot when the
                    // download ends.
                    Task.Run(() => DownloadAsync(task, cancellation.Token));
                }
            }
            // Raised after the lock is released, so handlers run outside it.
            RaiseQueueChanged();
        }

        private async Task DownloadAsync(MediaTaskDecoratorBase task, CancellationToken cancellationToken)
        {
            var partPath = GetPartPath(task);
            try
            {
                Update(task, w => w.Status = MediaTaskStatus.Downloading);
                // Cancellation aborts this lookup; its result supplies both the URL and the file
                // extension used below.
                var info = await _videoDownloadInfoSelector.GetDownloadInfoAsync(task.MediaTask.Url, task.ConversionFormat, task.ConversionParameters.IsHd, cancellationToken)
                    .ConfigureAwait(false);

                // A partial file left by a stopped download goes on from its end if the server allows.
                var request = new HttpRequestMessage(HttpMethod.Get, info.Url);
                if (File.Exists(partPath))
                    request.Headers.Range = new RangeHeaderValue(new FileInfo(partPath).Length, null);
                using (var response = await HttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    // A non-success status throws and goes to the Failed branch, unless
                    // cancellation was requested.
                    response.EnsureSuccessStatusCode();
                    Directory.CreateDirectory(Path.GetDirectoryName(partPath));
                    // Appends only on 206 Partial Content. A server that ignores the Range header
                    // and answers 200 has the whole file written over the partial one.
                    using (var file = new FileStream(partPath, response.StatusCode == HttpStatusCode.PartialContent ? FileMode.Append : FileMode.Create))
                        await response.Content.CopyToAsync(file, cancellationToken).ConfigureAwait(false);
                }

                // The final name is chosen only after the download, so the check for a free name
                // sees the folder's current files.
                var path = _downloadFileHelper.GetFilePath(GetFolder(task), task.Title, info.FileExtension);
                File.Move(partPath, path);
                Update(task, w =>
                {
                    w.FilePath = path;
                    w.Status = MediaTaskStatus.Completed;
                });
                // Counted only after the file is in place and the task is marked Completed.
                _downloadParameters.CountCompletedDownload();
            }
            catch (Exception) when (cancellationToken.IsCancellationRequested)
            {
                // Any exception after cancellation is requested counts as a cancel: the partial
                // file is deleted and the task's status is left as it was.
                DeletePartFile(task);
            }
            catch (Exception)
            {
                // Other failures keep the partial file, so a later Enqueue without restart resumes
                // from it.
                Update(task, w => w.Status = MediaTaskStatus.Failed);
            }
            finally
            {
                // Frees the slot however the download ended; StartWaiting then fills it and raises
                // the queue event.
                lock (_sync)
                    _running.Remove(task);
                StartWaiting();
            }
        }

        private void Update(MediaTaskDecoratorBase task, Action<MediaTask> change)
        {
            // Runs on download worker threads as well as the caller's thread, and saves the whole
            // repository on every change.
            task.Update(change);
            _mediaTaskRepository.Save();
        }

        /// <summary>
        /// The count is read under the lock, so the event carries the total at the moment it is
        /// raised.
        /// </summary>
        private void RaiseQueueChanged() => DownloadQueueChanged?.Invoke(this, new DownloadQueueChangedEventArgs(GetTotalDownloadsCount()));

        /// <summary>
        /// A collection's folder for its tracks; a playlist's subfolder when the settings ask for one.
        /// </summary>
        private string GetFolder(MediaTaskDecoratorBase task)
        {
            var parent = task.Parent;
            // A collection's tracks go straight into the collection's FilePath, ignoring
            // DownloadPath and UseSubfolders.
            if (parent?.Type == MediaTaskType.Collection)
                return parent.FilePath;
            // For other parents, UseSubfolders adds a subfolder named from the sanitised title, so
            // "Road: Trip" gives "Road_ Trip". A track with no parent goes into DownloadPath.
            return parent != null && _downloadSettings.UseSubfolders
                ? Path.Combine(_downloadSettings.DownloadPath, _downloadFileHelper.GetFileName(parent.Title))
                : _downloadSettings.DownloadPath;
        }

        /// <summary>
        /// The name combines Id with the ticks of Added, so a task keeps the same partial file
        /// across stops and a resumed download finds it. It is placed in DownloadPath or the system
        /// temp folder, depending on IsTempInDownloadFolder.
        /// </summary>
        private string GetPartPath(MediaTaskDecoratorBase task) =>
            Path.Combine(_downloadSettings.IsTempInDownloadFolder ? _downloadSettings.DownloadPath : Path.GetTempPath(), $"{task.Id}-{task.Added.Ticks}.part");

        private void DeletePartFile(MediaTaskDecoratorBase task)
        {
            var path = GetPartPath(task);
            // A missing file is skipped, so Cancel and restart can call this on a task that never
            // started.
            if (File.Exists(path))
                File.Delete(path);
        }
    }
}
