/*
 * Runs the library page: the constructor wires the view's cloud menu, sort popup and double-click,
 * and subscribes to task-list and download-queue changes. Every filter change, sort change or such
 * event starts LoadTasksAsync on the thread pool, which under a lock fetches all tasks, filters
 * and sorts them, and replaces Items on the UI thread. The commands act on a snapshot of the
 * list's selection: opening, deleting by message, tag editing and moving to a collection after
 * stopping playback, and uploading to a chosen cloud with progress. Opening a playlist or
 * collection navigates to this same page with a FilterData carrying its id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Analytics.Models;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Download;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Messages;
using Mediadl.Logic.Navigation;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Workflow;
using Mediadl.Logic.Workflow.Models;
using Mediadl.Storage.Models;
using Mediadl.Threading;
using MediaDownloader.Cloud;
using MediaDownloader.Dialogs.CollectionAddDialog;
using MediaDownloader.Dialogs.CollectionDialog;
using MediaDownloader.Dialogs.ID3TagEditor;
using MediaDownloader.Models;

namespace MediaDownloader.Pages.MyFiles
{
    /// <summary>
    /// View model of the library page: the finished tracks, playlists and collections, filtered by the
    /// mode chosen on the page or the FilterData it is navigated with, and sorted from the sort popup.
    /// </summary>
    public class MyFilesViewModel : FlvtoViewModel<MyFilesPage>, INavigableViewModel
    {
        private readonly IMediaTaskProvider _mediaTaskProvider;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IViewService _viewService;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly INavigationServiceEx _navigationService;
        private readonly IMessenger _messenger;
        private readonly ICloudStorageClientsFactory _cloudStorageClientsFactory;
        private readonly ID3TagEditorViewModel.IFactory _id3TagEditorFactory;
        private readonly CollectionViewModel.IFactory _collectionFactory;
        // Loads run one at a time, so the last one started (with the current filter) fills the list last.
        private readonly AsyncLock _asyncLock = new AsyncLock();
        /// <summary>
        /// Replaced whole on each change, never mutated; a ParentId of 0 means the top level of
        /// FilterMode rather than one container's contents.
        /// </summary>
        private FilterData _filterData = new FilterData();
        /// <summary>
        /// The list starts sorted by CreateDate, descending, so the newest entries come first.
        /// </summary>
        private FilesSortingField _sortingField = FilesSortingField.CreateDate;
        private bool _isSortDescending = true;
        private bool _isUploading;
        private int _uploadProgress;
        private ICommand _playCommand;
        private ICommand _deleteCommand;
        private ICommand _editTagsCommand;
        private ICommand _moveToCollectionCommand;
        private ICommand _createCollectionCommand;
        private ICommand _sortCommand;
        private ICommand _uploadCommand;

        /// <summary>
        /// Bound to the view and changed only through the dispatcher helper in LoadTasksAsync,
        /// since loads run on the thread pool.
        /// </summary>
        public ObservableCollection<MediaTaskDecoratorBase> Items { get; } = new ObservableCollection<MediaTaskDecoratorBase>();

        /// <summary>
        /// Choosing a mode shows the top level of that mode.
        /// </summary>
        public FilesFilterMode FilterMode
        {
            get => _filterData.FilterMode;
            // The new FilterData carries only the mode, so any ParentId is dropped and choosing a
            // mode inside a playlist returns to the top level.
            set => SetFilter(new FilterData { FilterMode = value });
        }

        public bool IsUploading
        {
            get => _isUploading;
            set => Set(ref _isUploading, value);
        }

        public int UploadProgress
        {
            get => _uploadProgress;
            set => Set(ref _uploadProgress, value);
        }

        /// <summary>
        /// Opens the first selected item; with nothing selected Open gets null and does nothing.
        /// </summary>
        public ICommand PlayCommand => _playCommand ?? (_playCommand = new RelayCommand(() => Open(SelectedItems.FirstOrDefault())));
        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new RelayCommand(OnDelete));
        public ICommand EditTagsCommand => _editTagsCommand ?? (_editTagsCommand = new RelayCommand(OnEditTags));
        public ICommand MoveToCollectionCommand => _moveToCollectionCommand ?? (_moveToCollectionCommand = new RelayCommand(OnMoveToCollection));
        public ICommand CreateCollectionCommand => _createCollectionCommand ?? (_createCollectionCommand = new RelayCommand(() => _viewService.OpenDialog<CollectionAddViewModel>()));
        public ICommand SortCommand => _sortCommand ?? (_sortCommand = new RelayCommand<FilesSortingField>(OnSort));
        /// <summary>
        /// Nothing awaits this async lambda, so UploadAsync catches the upload's own failures and
        /// routes them to the exception handler.
        /// </summary>
        public ICommand UploadCommand => _uploadCommand ?? (_uploadCommand = new RelayCommand<string>(async cloud => await UploadAsync(cloud)));

        public MyFilesViewModel(IMediaTaskProvider mediaTaskProvider, IDispatcherHelper dispatcherHelper, IViewService viewService,
            IExceptionHandler exceptionHandler, INavigationServiceEx navigationService, IMessenger messenger,
            ICloudStorageClientsFactory cloudStorageClientsFactory, ID3TagEditorViewModel.IFactory id3TagEditorFactory,
            CollectionViewModel.IFactory collectionFactory, IDownloadProvider downloadProvider)
        {
            _mediaTaskProvider = mediaTaskProvider;
            _dispatcherHelper = dispatcherHelper;
            _viewService = viewService;
            _exceptionHandler = exceptionHandler;
            _navigationService = navigationService;
            _messenger = messenger;
            _cloudStorageClientsFactory = cloudStorageClientsFactory;
            _id3TagEditorFactory = id3TagEditorFactory;
            _collectionFactory = collectionFactory;

            // A ContextMenu lives outside the window's visual tree and does not inherit its
            // DataContext, so binding context and placement are set by hand, and a left click
            // opens it.
            var cloudMenu = TypedView._cloudMenuButton.ContextMenu;
            cloudMenu.DataContext = this;
            cloudMenu.PlacementTarget = TypedView._cloudMenuButton;
            TypedView._cloudMenuButton.Click += (s, e) => cloudMenu.IsOpen = true;
            TypedView._sortingButton.Click += (s, e) => TypedView._sortPopup.IsOpen = true;
            // The clicked element's DataContext is the row's item; clicks on empty space or
            // non-FrameworkElement sources give null, which Open ignores.
            TypedView._filesList.MouseDoubleClick += (s, e) => Open((e.OriginalSource as FrameworkElement)?.DataContext as MediaTaskDecoratorBase);

            // These events may be raised on any thread; Task.Run moves the load off the raiser's
            // thread, and the lock keeps loads from overlapping.
            _mediaTaskProvider.MediaTaskListChanged += (s, e) => Task.Run(LoadTasksAsync);
            // A finished download joins the library; the queue changes when a download ends.
            downloadProvider.DownloadQueueChanged += (s, e) => Task.Run(LoadTasksAsync);
        }

        /// <summary>
        /// Copied into an array so a command keeps the items selected when it started, even if the
        /// selection changes meanwhile.
        /// </summary>
        private IReadOnlyCollection<MediaTaskDecoratorBase> SelectedItems => TypedView._filesList.SelectedItems.OfType<MediaTaskDecoratorBase>().ToArray();

        /// <summary>
        /// A first visit and a return are handled the same way, both through the FilterData passed
        /// in.
        /// </summary>
        public void OnNavigated(object extraData) => OnNavigatedBack(extraData);

        /// <summary>
        /// Without FilterData (the menu, or back from a playlist) the top level of the current mode shows.
        /// </summary>
        public void OnNavigatedBack(object extraData) => SetFilter(extraData as FilterData ?? new FilterData { FilterMode = FilterMode });

        /// <summary>
        /// FilterMode is raised at once so the mode selector updates, while the list refills later
        /// on a pool thread.
        /// </summary>
        private void SetFilter(FilterData filterData)
        {
            _filterData = filterData;
            RaisePropertyChanged(nameof(FilterMode));
            Task.Run(LoadTasksAsync);
        }

        private async Task LoadTasksAsync()
        {
            // ConfigureAwait(false) keeps the fetch, filter and sort off the UI thread; only the
            // final swap is sent back to it.
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
                await ActionHelper.SafeCallAsync(async () =>
                {
                    // ToArray runs the filter and the sort, including the Size key's file reads,
                    // here on the pool thread rather than lazily inside the UI callback.
                    var tasks = ApplySorting(ApplyFilter(await _mediaTaskProvider.GetTasksAsync().ConfigureAwait(false))).ToArray();
                    _dispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Clear then AddRange replaces the whole list, so no entry from an earlier
                        // filter or order survives.
                        Items.Clear();
                        Items.AddRange(tasks);
                    });
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// Inside a playlist or collection (a parent id) its finished tracks; otherwise all finished tracks,
        /// or the playlists, or the collections.
        /// </summary>
        private IEnumerable<MediaTaskDecoratorBase> ApplyFilter(IReadOnlyCollection<MediaTaskDecoratorBase> tasks)
        {
            // FilterMode is ignored here: with ParentId 5, the container whose Id is 5 and whose
            // Children is not null contributes its playable children; an id matching no container
            // gives an empty list.
            if (_filterData.ParentId != 0)
                return tasks.Where(w => w.Id == _filterData.ParentId && w.Children != null).SelectMany(w => w.Children).Where(w => w.CanPlay());

            // The provider's list is flat: it holds the containers' tracks too.
            var tracks = tasks.Where(w => w.Children == null && w.CanPlay());
            // Video and Audio split the playable tracks by IsAudio; Playlist and CustomCollection
            // pick containers by Type without a CanPlay check; any other mode shows every playable
            // track.
            switch (_filterData.FilterMode)
            {
                case FilesFilterMode.Video:
                    return tracks.Where(w => !w.IsAudio);
                case FilesFilterMode.Audio:
                    return tracks.Where(w => w.IsAudio);
                case FilesFilterMode.Playlist:
                    return tasks.Where(w => w.Type == MediaTaskType.Playlist);
                case FilesFilterMode.CustomCollection:
                    return tasks.Where(w => w.Type == MediaTaskType.Collection);
                default:
                    return tracks;
            }
        }

        private IEnumerable<MediaTaskDecoratorBase> ApplySorting(IEnumerable<MediaTaskDecoratorBase> tasks)
        {
            // Each field yields one key type, so the boxed keys compare by that type's default
            // comparer.
            Func<MediaTaskDecoratorBase, object> key;
            switch (_sortingField)
            {
                case FilesSortingField.Type:
                    // Example: "Song.MP3" gives ".mp3" and a null path gives "", so types group
                    // regardless of case.
                    key = w => Path.GetExtension(w.FilePath ?? string.Empty).ToLowerInvariant();
                    break;
                case FilesSortingField.Size:
                    // Sizes are read from disk at each load; a missing file counts as 0 bytes and
                    // sorts with the smallest.
                    key = w => File.Exists(w.FilePath) ? new FileInfo(w.FilePath).Length : 0L;
                    break;
                case FilesSortingField.CreateDate:
                    key = w => w.Added;
                    break;
                default:
                    key = w => w.Title ?? string.Empty;
                    break;
            }
            // OrderBy and OrderByDescending are stable, so items with equal keys keep the
            // provider's order.
            return _isSortDescending ? tasks.OrderByDescending(key) : tasks.OrderBy(key);
        }

        /// <summary>
        /// Choosing the field the list is sorted by again reverses the order.
        /// </summary>
        private void OnSort(FilesSortingField field)
        {
            // Trace: with CreateDate descending, choosing CreateDate gives false, so ascending;
            // choosing it again gives descending; choosing Title gives false, so a newly chosen
            // field always starts ascending.
            _isSortDescending = field == _sortingField && !_isSortDescending;
            _sortingField = field;
            // The popup is closed before the reload so it does not stay open over the reordered
            // list.
            TypedView._sortPopup.IsOpen = false;
            Task.Run(LoadTasksAsync);
        }

        /// <summary>
        /// A track plays; a playlist or collection opens the page on its tracks.
        /// </summary>
        private void Open(MediaTaskDecoratorBase task)
        {
            // Tracks play tagged with CommandFrom.DownloadTrackButton; containers with children
            // open on their tracks under the current mode; null and childless non-tracks do
            // nothing.
            if (task is MediaTaskSingleDecorator track)
                track.Play(CommandFrom.DownloadTrackButton);
            else if (task?.Children != null)
                _navigationService.Navigate(typeof(MyFilesViewModel), new FilterData { FilterMode = _filterData.FilterMode, ParentId = task.Id });
        }

        private void OnDelete()
        {
            // The page only asks for deletion; removal is left to whoever handles the message.
            var items = SelectedItems;
            if (items.Count > 0)
                _messenger.Send(new RequestDeleteMediaTasksMessage(items));
        }

        private void OnEditTags()
        {
            // Only the first selected single track is edited; playlists and collections in the
            // selection are skipped.
            if (SelectedItems.OfType<MediaTaskSingleDecorator>().FirstOrDefault() is MediaTaskSingleDecorator track)
            {
                // The player holds its file open, and the tags are written only to a file no one holds.
                _messenger.Send(new RequestStopPlaybackMediaTaskMessage(track));
                // The stop request is sent before the dialog opens, so the file is released before
                // any tags are saved.
                _viewService.OpenDialog(_id3TagEditorFactory.Create(track));
            }
        }

        private void OnMoveToCollection()
        {
            var items = SelectedItems;
            // With nothing selected no playback is stopped and no dialog opens.
            if (items.Count == 0)
                return;
            // A track the player holds open is locked, and the dialog skips it.
            foreach (var track in items.OfType<MediaTaskSingleDecorator>())
                _messenger.Send(new RequestStopPlaybackMediaTaskMessage(track));
            // Containers in the selection go to the dialog too, though only single tracks were
            // asked to stop.
            _viewService.OpenDialog(_collectionFactory.Create(items));
        }

        private async Task UploadAsync(string cloud)
        {
            var items = SelectedItems;
            // IsUploading is checked here and set before the first await, on the UI thread, so a
            // second click cannot start an overlapping upload.
            if (items.Count == 0 || IsUploading)
                return;

            // "Dropbox" and "GoogleDrive" pick those clients; any other value, null included,
            // gives OneDrive, and the client is disposed when the method ends.
            using var client = cloud == "Dropbox" ? _cloudStorageClientsFactory.CreateDropboxClient()
                : cloud == "GoogleDrive" ? _cloudStorageClientsFactory.CreateGoogleDriveClient()
                : _cloudStorageClientsFactory.CreateOneDriveClient();
            // Progress is reset before the indicator shows, so an earlier upload's final value is
            // not displayed.
            UploadProgress = 0;
            IsUploading = true;
            try
            {
                // Progress<int> captures the UI synchronization context when created here, so
                // reports update UploadProgress on the UI thread.
                await client.UploadAsync(items, new Progress<int>(p => UploadProgress = p));
            }
            catch (Exception ex)
            {
                // The failure is handed to the exception handler and not rethrown, and the flag is
                // still cleared below.
                _exceptionHandler.HandleException(ex);
            }
            finally
            {
                IsUploading = false;
            }
        }
    }
}
