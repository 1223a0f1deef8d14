/*
 * View model for the downloads page: it lists media tasks, turns text typed into the link box into
 * either a download or a YouTube search, and plays or opens items the user double-clicks. Task
 * lists are reloaded in the background on every provider change and on each navigation. They are
 * filtered by the current parent id and pushed into Items on the UI thread. Navigation passes a
 * playlist id to show that playlist's children, or nothing to show recent completed tracks plus
 * unfinished ones. Search results live in a collection shared with WPF bindings under one lock,
 * and the IsSearchInProgress flag, set under that lock, lets only one search or next-page fetch
 * run at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MediaDownloader.Controls.FormatSelector;
using MediaDownloader.Controls.FormatSelector.Enums;
using MediaDownloader.Dialogs.BuyInAppDialog;
using Mediadl.Analytics.Models;
using Mediadl.Convert.Models;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Download;
using Mediadl.Logic.Download.Model;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Messages;
using Mediadl.Logic.Navigation;
using Mediadl.Logic.Parsers;
using Mediadl.Logic.VideoDownloader;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Workflow;
using Mediadl.Logic.Workflow.Enums;
using Mediadl.Logic.Workflow.Models;
using Mediadl.MediaSources;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.YouTube;
using Mediadl.MediaSources.YouTube.Logic;
using Mediadl.MediaSources.YouTube.Models;
using Mediadl.Storage.Models;
using Mediadl.Threading;

namespace MediaDownloader.Pages.Download
{
    public class DownloadViewModel : FlvtoViewModel<DownloadPage>, INavigableViewModel
    {
        /// <summary>
        /// Cap on how many completed single tracks the top-level list shows; unfinished tasks are
        /// added on top of this count and are not limited by it.
        /// </summary>
        private static readonly int ShowLastTracksCount = 10;

        /// <summary>
        /// Serializes LoadTasksAsync and LoadCollectionTitleAsync, so background reloads started
        /// close together run one after another instead of interleaving their updates.
        /// </summary>
        private readonly AsyncLock _asyncLock;
        /// <summary>
        /// Built with callbacks that set IsBusy, and LoadTasksAsync wraps each reload in it.
        /// </summary>
        private readonly ExecutionTracker _executionTracker;

        private readonly IMediaTaskProvider _mediaTaskProvider;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IViewService _viewService;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IDownloadParameters _downloadParameters;
        private readonly IVideoDownloader _videoDownloader;
        private readonly IDownloadProvider _downloadProvider;
        private readonly INavigationServiceEx _navigationService;
        private readonly IClientTracker _clientTracker;
        private readonly IYouTubeSearchProvider _youTubeSearchProvider;
        private readonly IHostUrlResolver _hostUrlResolver;
        private readonly IMessenger _messenger;
        private readonly ISearchEngineQueryParser _searchEngineQueryParser;

        #region Property Commands

        private ICommand _convertCommand;

        private ICommand _onItemDoubleClickCommand;
        private ICommand _backCommand;
        private ICommand _onSearchTrackSelectedCommand;
        private ICommand _onSearchResultScrollCommand;
        private ICommand _deleteButtonCommand;

        #endregion

        #region Private Fields

        private bool _isBusy;
        private string _linkText;

        private int _totalDownloads;
        /// <summary>
        /// Id of the playlist whose children are shown; 0 means the top-level list. It is set on
        /// navigation and reset to 0 by ApplyFilter when no task has this id.
        /// </summary>
        private long _parentId;
        private string _collectionTitle;
        
        /// <summary>
        /// Guards the contents of YouTubeSearchResult and the check-and-set of IsSearchInProgress,
        /// and is registered with WPF as that collection's synchronization lock.
        /// </summary>
        private readonly object _youTubeSearchResultLockObject = new object();

        /// <summary>
        /// Starts as an empty list, so DeleteButtonCommand is disabled until the view supplies a
        /// selection.
        /// </summary>
        private ICollection _selectedItems = new List<MediaTaskDecoratorBase>();

        private bool _isSearchResultPopupVisible;
        private bool _isSearchInProgress;
        private bool _isSearchScrollReset;
        private bool _isNoResultFoundVisible;
        /// <summary>
        /// Paging token from the last search response; while it is null, scrolling the results
        /// fetches nothing.
        /// </summary>
        private YouTubeNextLinkRequestData _youTubeNextLinkRequestData;
        private YouTubeSearchResultItem _youTubeSearchSelectedItem;
        private ObservableCollection<YouTubeSearchResultItem> _youTubeSearchResult;

        #endregion

        public bool IsBusy
        {
            get { return _isBusy; }
            set { Set(ref _isBusy, value); }
        }

        public string LinkText
        {
            get => _linkText;
            set => Set(ref _linkText, value);
        }

        public int TotalDownloads
        {
            get => _totalDownloads;
            set => Set(ref _totalDownloads, value);
        }

        public ObservableCollection<MediaTaskDecoratorBase> Items { get; set; } = new ObservableCollection<MediaTaskDecoratorBase>();

        public string CollectionTitle
        {
            get => _collectionTitle;
            set => Set(ref _collectionTitle, value);
        }

        public bool IsSearchResultPopupVisible
        {
            get => _isSearchResultPopupVisible;
            set => Set(ref _isSearchResultPopupVisible, value);
        }

        public bool IsSearchInProgress
        {
            get => _isSearchInProgress;
            set => Set(ref _isSearchInProgress, value);
        }

        public bool IsSearchScrollReset
        {
            get => _isSearchScrollReset;
            set => Set(ref _isSearchScrollReset, value);
        }

        public bool IsNoResultFoundVisible
        {
            get => _isNoResultFoundVisible;
            set => Set(ref _isNoResultFoundVisible, value);
        }

        public FormatSelectorViewModel FormatSelectorViewModel { get; private set; }

        public ObservableCollection<YouTubeSearchResultItem> YouTubeSearchResult
        {
            get => _youTubeSearchResult;
            // Registering the lock lets WPF bindings read the collection while background tasks
            // change it, as long as those tasks take the same lock. The setter raises no change
            // notification, so code that changes the contents raises it explicitly.
            set
            {
                _youTubeSearchResult = value;

                BindingOperations.EnableCollectionSynchronization(_youTubeSearchResult, _youTubeSearchResultLockObject);
            }
        }

        public YouTubeSearchResultItem YouTubeSearchSelectedItem
        {
            get => _youTubeSearchSelectedItem;
            set => Set(ref _youTubeSearchSelectedItem, value);
        }

        public ICollection SelectedItems
        {
            get => _selectedItems;
            set => Set(ref _selectedItems, value);
        }

        #region Property Commands

        /// <summary>
        /// Runs OnConvertAsync with no url, so the text in LinkText is used.
        /// </summary>
        public ICommand ConvertCommand =>
            _convertCommand ?? (_convertCommand = new RelayCommand(async () => await OnConvertAsync().ConfigureAwait(false)));

        public ICommand OnItemDoubleClickCommand =>
            _onItemDoubleClickCommand ?? (_onItemDoubleClickCommand = new RelayCommand<MouseButtonEventArgs>(OnItemDoubleClick));

        public ICommand BackCommand => _backCommand ?? (_backCommand = new RelayCommand(() => _navigationService.GoBack()));
        public ICommand OnSearchTrackSelectedCommand => _onSearchTrackSelectedCommand ?? (_onSearchTrackSelectedCommand = new RelayCommand(OnSearchTrackSelected));
        public ICommand OnSearchResultScrollCommand => _onSearchResultScrollCommand ?? (_onSearchResultScrollCommand = new RelayCommand(OnSearchResultScroll));

        /// <summary>
        /// A null SelectedItems makes the lifted comparison false, so the command is disabled.
        /// </summary>
        public ICommand DeleteButtonCommand =>
            _deleteButtonCommand ?? (_deleteButtonCommand = new RelayCommand(OnDeleteButton, () => SelectedItems?.Count > 0));

        #endregion

        public DownloadViewModel(IMediaTaskProvider mediaTaskProvider, IDispatcherHelper dispatcherHelper,
            IViewService viewService, IExceptionHandler exceptionHandler, IDownloadParameters downloadParameters, 
            IVideoDownloader videoDownloader, IDownloadProvider downloadProvider,
            FormatSelectorViewModel.IFactory formatSelectorViewModelFactory, INavigationServiceEx navigationService, IClientTracker clientTracker,
            IYouTubeSearchProvider youTubeSearchProvider, IHostUrlResolver hostUrlResolver, IMessenger messenger, ISearchEngineQueryParser searchEngineQueryParser)
        {
            _mediaTaskProvider = mediaTaskProvider;
            _dispatcherHelper = dispatcherHelper;
            _viewService = viewService;
            _exceptionHandler = exceptionHandler;
            _downloadParameters = downloadParameters;
            _videoDownloader = videoDownloader;
            _downloadProvider = downloadProvider;
            _navigationService = navigationService;
            _clientTracker = clientTracker;
            _youTubeSearchProvider = youTubeSearchProvider;
            _hostUrlResolver = hostUrlResolver;
            _messenger = messenger;
            _searchEngineQueryParser = searchEngineQueryParser;

            FormatSelectorViewModel = formatSelectorViewModelFactory.Create(FormatSelectorCornerType.RightCorners, ButtonInitStyle.Blue);

            _asyncLock = new AsyncLock();
            _executionTracker = new ExecutionTracker(() => IsBusy = true, () => IsBusy = false);

            YouTubeSearchResult = new ObservableCollection<YouTubeSearchResultItem>();

            _mediaTaskProvider.MediaTaskListChanged += OnMediaTaskListChanged;
            _downloadProvider.DownloadQueueChanged += OnDownloadQueueChanged;

            // The first load runs off the UI thread; results reach Items through the dispatcher
            // inside LoadTasksAsync.
            Task.Run(() => LoadTasksAsync().ConfigureAwait(false));
        }

        private void OnMediaTaskListChanged(object sender, EventArgs e)
        {
            // Every provider change triggers a full reload; the async lock queues reloads that
            // overlap.
            Task.Run(() => LoadTasksAsync().ConfigureAwait(false));
        }

        private void OnDownloadQueueChanged(object sender, DownloadQueueChangedEventArgs e)
        {
            TotalDownloads = e.TotalDownloadCount;
        }

        private void OnDeleteButton()
        {
            _clientTracker.TrackUsage("Downloads_HotKey", "DeleteButton_press");

            // The selection comes from the view as a non-generic ICollection, so items are cast
            // one by one; the delete request is handed to whichever receiver handles
            // RequestDeleteMediaTasksMessage.
            var listItems = SelectedItems.Cast<object>()
                .Select(item => item as MediaTaskDecoratorBase).ToList();

            _messenger.Send(new RequestDeleteMediaTasksMessage(listItems));
        }

        private void OnSearchResultScroll()
        {
            // The unlocked check skips taking the lock on most scroll events; it is repeated
            // inside the lock so two scroll events cannot both start a fetch.
            if (IsSearchInProgress)
                return;

            lock (_youTubeSearchResultLockObject)
            {
                if (IsSearchInProgress)
                    return;

                IsSearchInProgress = true;
            }

            // The fetch clears IsSearchInProgress itself when it ends.
            Task.Run(() => FetchNextSearchResultAsync().ConfigureAwait(false));
        }

        private async Task FetchNextSearchResultAsync()
        {
            try
            {
                // Without a paging token nothing is requested, but the flag below is still
                // cleared.
                if (_youTubeNextLinkRequestData != null)
                {
                    var youTubeSearchResult = await _youTubeSearchProvider.GetSearchNextResultAsync(_youTubeNextLinkRequestData).ConfigureAwait(false);

                    // The token is replaced before the results are added, so the next scroll asks
                    // for the following page.
                    _youTubeNextLinkRequestData = youTubeSearchResult.NextLinkData;

                    lock (_youTubeSearchResultLockObject)
                        YouTubeSearchResult.AddRange(youTubeSearchResult.Items);

                    RaisePropertyChanged(nameof(YouTubeSearchResult));
                }
            }
            catch { }

            // Errors from the fetch are dropped, and in every case the flag stays set for 100 ms
            // more, so scroll events arriving right after new rows are appended are ignored.
            await Task.Delay(100).ConfigureAwait(false);
            IsSearchInProgress = false;
        }

        private async Task LoadTasksAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            using (_executionTracker.TrackExecution())
            {
                // Filtering runs here off the UI thread; only the replacement of the rows is sent
                // to the UI thread.
                await ActionHelper.SafeCallAsync(async () =>
                {
                    var tasks = await _mediaTaskProvider.GetTasksAsync().ConfigureAwait(false);
                    tasks = ApplyFilter(tasks);

                    _dispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Items is cleared and refilled rather than replaced, so the bound
                        // collection instance stays the same.
                        Items.Clear();
                        Items.AddRange(tasks);
                    });
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Picks the rows for the current view. With a parent id it returns that playlist's
        /// children; otherwise it returns recent finished tracks plus all unfinished tasks.
        /// Example: 15 completed single tracks and 2 running tasks give the 10 newest completed
        /// tracks plus both running ones, 12 rows, newest first. Completed playlists never appear
        /// at the top level.
        /// </summary>
        private IReadOnlyCollection<MediaTaskDecoratorBase> ApplyFilter(IReadOnlyCollection<MediaTaskDecoratorBase> tasks)
        {
            // A null task list yields no rows, so Items ends up empty.
            if (tasks == null)
                return new List<MediaTaskDecoratorBase>();

            var parent = tasks.FirstOrDefault(w => w.Id == _parentId);

            // When no task has the current parent id, the page falls back to the top-level list
            // and its title is cleared.
            if (parent == null)
            {
                CollectionTitle = string.Empty;
                _parentId = 0;
            }

            IEnumerable<MediaTaskDecoratorBase> filteredTasks;

            if (_parentId != 0)
            {
                // Only the parent's direct children are listed, in the order the parent holds
                // them.
                filteredTasks = tasks.Where(w => w.Id == _parentId)
                    .SelectMany(w => w.Children);
            }
            else
            {
                // The completed tracks are sorted before Take so the cap keeps the newest ones;
                // the final sort mixes them with unfinished tasks by Added time.
                filteredTasks = tasks.OrderByDescending(w => w.Added)
                    .Where(w => w.Status == MediaTaskStatus.Completed &&
                                w.Type != MediaTaskType.Playlist)
                    .Take(ShowLastTracksCount)
                    .Concat(tasks.Where(w => w.Status != MediaTaskStatus.Completed))
                    .OrderByDescending(w => w.Added);
            }

            return filteredTasks.ToArray();
        }

        private void OnItemDoubleClick(MouseButtonEventArgs eventArgs)
        {
            // The click may start on a text element, which is a FrameworkContentElement rather
            // than a FrameworkElement, so both are tried to reach the bound item.
            var item = (eventArgs.OriginalSource as FrameworkElement)?.DataContext;
            if (item == null)
                item = (eventArgs.OriginalSource as FrameworkContentElement)?.DataContext;

            if (!(item is MediaTaskDecoratorBase task))
                return;

            if (task is MediaTaskPlaylistDecorator playlist)
            {
                // Navigates to this same view model with the playlist id as extra data;
                // NavigateToDownload then shows that playlist's children.
                _navigationService.Navigate(typeof(DownloadViewModel), playlist.Id);
            }
            else if (task is MediaTaskSingleDecorator track)
            {
                _clientTracker.TrackUsage("Downloads_DoubleClick", "PlayButton_click");

                track.Play(CommandFrom.DownloadTrackButton);
            }
        }

        private void OnSearchTrackSelected()
        {
            try
            {
                if (YouTubeSearchSelectedItem == null)
                    return;

                // The selection is copied into a local, so the background conversion uses this
                // item even if the property changes afterwards.
                var selectedItem = YouTubeSearchSelectedItem;

                IsSearchResultPopupVisible = false;

                lock (_youTubeSearchResultLockObject)
                    YouTubeSearchResult.Clear();

                _clientTracker.TrackSearchResultClick(selectedItem.UrlCheckResult.ToString());

                // Passing the result's url makes OnConvertAsync use it instead of LinkText.
                Task.Run(() => OnConvertAsync(selectedItem.Url));
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Either downloads the url or runs a YouTube search for it. A resolvable link goes to the
        /// downloader, and everything else becomes a search query whose first page fills
        /// YouTubeSearchResult and opens the popup. With no url argument, or a blank one, LinkText
        /// is used; blank input does nothing. Errors go to the exception handler. The finally block
        /// clears the search flag only when this call set it.
        /// </summary>
        private async Task OnConvertAsync(string url = null)
        {
            url = url.IsNullOrWhiteSpace() ? LinkText : url;
            // Format and HD choice are read before the first await, so the values in effect at the
            // click are used.
            var format = FormatSelectorViewModel.SelectedFormat;
            var isHd = FormatSelectorViewModel.IsHDQuality;

            if (url.IsNullOrWhiteSpace())
                return;

            var isSearchStarted = false;
            try
            {
                try
                {
                    var host = _hostUrlResolver.GetHostByUrl(url);
                    // Any absolute http or https URL counts as a link even when no known host
                    // resolves it.
                    bool isRawUrl = Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
                    #pragma warning disable CS0618
                    var checkResult = host?.CheckUrl(url);
                    #pragma warning restore CS0618

                    var searchQuery = _searchEngineQueryParser.GetSearchQuery(url);

                    // With no matching host, both host and checkResult are null, and null is not
                    // Unknown, so an http(s) link with no parsed search query still goes to
                    // download. A link whose host reports Unknown, or text that parses to a search
                    // query, goes to the search branch.
                    if ((host != null || isRawUrl) && searchQuery.IsNullOrWhiteSpace() && checkResult != MediaSourceUrlCheckResult.Unknown)
                    {
                        // When IsSpeedFaked is set, the purchase dialog opens on the UI thread and
                        // nothing is downloaded.
                        if (_downloadParameters.IsSpeedFaked)
                        {
                            _dispatcherHelper.CheckBeginInvokeOnUI(() => _viewService.OpenDialog<BuyInAppViewModel>());
                            return;
                        }

                        await _videoDownloader.CreateEntitiesFromUrlAsync(url, format, isHd).ConfigureAwait(false);

                        // The link box is cleared only after the entities were created; if
                        // creation throws, the handler below gets the error and the text stays.
                        LinkText = string.Empty;
                    }
                    else
                    {
                        if (checkResult == MediaSourceUrlCheckResult.Unknown)
                        {
                            // The search words are taken from the URL: HTML-decoded, plus signs
                            // turned into spaces, then percent-decoded and shown in the link box.
                            url = YoutubeUrlValidator.GetSearchQueryFromUrl(url)?.HtmlDecode()?.Replace("+", " ");
                            if (!url.IsNullOrWhiteSpace())
                            {
                                url = Uri.UnescapeDataString(url);
                                LinkText = url;
                            }
                        }
                        else if (searchQuery.IsSignificant())
                        {
                            url = searchQuery;
                            LinkText = url;
                        }

                        // Same double-checked pattern as scrolling; if another search or a page
                        // fetch holds the flag, this call returns without searching and
                        // isSearchStarted stays false.
                        if (!IsSearchInProgress)
                        {
                            lock (_youTubeSearchResultLockObject)
                            {
                                if (IsSearchInProgress)
                                    return;

                                IsSearchInProgress = true;
                                isSearchStarted = true;
                                IsNoResultFoundVisible = false;
                            }

                            _clientTracker.TrackSearchQuery(url);

                            // Old results are cleared and the popup is shown before the request,
                            // so the popup is open while the search is pending.
                            lock (_youTubeSearchResultLockObject)
                                YouTubeSearchResult.Clear();

                            RaisePropertyChanged(nameof(YouTubeSearchResult));
                            IsSearchResultPopupVisible = true;
                            RaisePropertyChanged(nameof(IsSearchResultPopupVisible));

                            // The query is URL-encoded, and the paging token from the response is
                            // kept for OnSearchResultScroll.
                            var youTubeSearchResult = await _youTubeSearchProvider.GetSearchResultAsync(url.UrlEncode()).ConfigureAwait(false);

                            _youTubeNextLinkRequestData = youTubeSearchResult.NextLinkData;
                            
                            lock (_youTubeSearchResultLockObject)
                                YouTubeSearchResult.AddRange(youTubeSearchResult.Items);

                            RaisePropertyChanged(nameof(YouTubeSearchResult));
                            // Set raises a notification only on change, so the explicit
                            // notification lets the view see the reset even when the flag was
                            // already true.
                            IsSearchScrollReset = true;
                            RaisePropertyChanged(nameof(IsSearchScrollReset));
                        }
                    }
                }
                catch (Exception ex)
                {
                    _exceptionHandler.HandleException(ex);
                }
            }
            finally
            {
                // Clears the flag only when this search set it; a scroll fetch or another search
                // that set it clears it itself.
                if (isSearchStarted)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    IsSearchInProgress = false;
                    // The empty-result notice is decided from the final count, after the flag is
                    // cleared.
                    IsNoResultFoundVisible = YouTubeSearchResult.Count == 0;
                }
            }
        }

        /// <summary>
        /// Loads the title of the playlist being shown. At the top level it clears the title
        /// without taking the lock; otherwise it takes the same lock as LoadTasksAsync, so it never
        /// runs during a reload.
        /// </summary>
        private async Task LoadCollectionTitleAsync()
        {
            if (_parentId == 0)
            {
                CollectionTitle = string.Empty;
                return;
            }

            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                var parent = await _mediaTaskProvider.GetTaskById(_parentId).ConfigureAwait(false);
                CollectionTitle = parent?.Title ?? string.Empty;
            }
        }

        /// <summary>
        /// Unsubscribes from both provider events taken in the constructor, so the providers stop
        /// calling this instance; the format selector is cleaned up before the base class.
        /// </summary>
        public override void Cleanup()
        {
            if (_mediaTaskProvider != null)
                _mediaTaskProvider.MediaTaskListChanged -= OnMediaTaskListChanged;

            _downloadProvider.DownloadQueueChanged -= OnDownloadQueueChanged;

            Items = null;

            FormatSelectorViewModel.Cleanup();
            FormatSelectorViewModel = null;

            base.Cleanup();
        }


        /// <summary>
        /// Forward and back navigation share one path, so the page always rebuilds its view from
        /// the extra data passed in.
        /// </summary>
        public void OnNavigated(object extraData)
        {
            NavigateToDownload(extraData);
        }

        public void OnNavigatedBack(object extraData)
        {
            NavigateToDownload(extraData);
        }

        private void NavigateToDownload(object extraData)
        {
            // Anything that is not a boxed long, including null, selects the top-level list.
            _parentId = extraData as long? ?? 0;
            TotalDownloads = _downloadProvider.GetTotalDownloadsCount();

            // Both jobs start in the background and share the async lock, so they run one at a
            // time in no fixed order.
            Task.Run(() => LoadCollectionTitleAsync().ConfigureAwait(false));
            Task.Run(() => LoadTasksAsync().ConfigureAwait(false));
        }
    }
}
