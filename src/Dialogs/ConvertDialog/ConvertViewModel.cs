/*
 * Drives a dialog that shows the tracks of one or more YouTube playlists as a two-level checkbox
 * tree and lets the user pick which ones to convert. On load, channel and user URLs are expanded
 * into their playlist URLs. The first playlist with a non-blank title sets PlaylistTitle and
 * PlaylistId, and INodeFiller fills NodeCollection with playlist nodes whose children are tracks.
 * Node property changes feed a scheduler, so a burst of changes collapses into one selected/total
 * recount after 150 ms. Convert only sets DialogResult, and the checked tracks are then available
 * through GetMediaSourceInfo; closing the view runs Cleanup, which detaches the handlers hooked in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using MediaDownloader.Controls.FormatSelector;
using MediaDownloader.Controls.FormatSelector.Enums;
using MediaDownloader.Dialogs.ConvertDialog.Models;
using Mediadl.Framework;
using Mediadl.Framework.Scheduling;
using Mediadl.Framework.Logging;
using Mediadl.Convert.Models;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Localization;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Exceptions;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using Mediadl.MediaSources.Models;
using Mediadl.MediaSources.YouTube;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.YouTube.Logic;
using Mediadl.Logic.MainWindowProvider;
using System.Windows;
using Mediadl.Analytics.Models;
using Mediadl.Framework.Collections;

namespace MediaDownloader.Dialogs.ConvertDialog
{
    public class ConvertViewModel : FlvtoViewModel<ConvertDialog>
    {
        /// <summary>
        /// Top-level nodes, one per playlist the filler builds. Add and Remove events hook or
        /// unhook each node's PropertyChanged to the selection recount.
        /// </summary>
        private ObservableCollection<Node> _nodeCollection = new ObservableCollection<Node>();
        /// <summary>
        /// Sets IsBusy to true when a tracked scope begins and back to false when it is disposed;
        /// OnLoadAsync wraps the whole load in one scope.
        /// </summary>
        private readonly ExecutionTracker _executionTracker;
        private readonly IYouTubePlaylistProvider _youTubePlaylistProvider;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly INodeFiller _nodeFiller;
        /// <summary>
        /// Translated format string that receives the selected and total track counts as its two
        /// arguments.
        /// </summary>
        private readonly string _selectedFormatString;
        private readonly IReadOnlyCollection<string> _urls;
        /// <summary>
        /// Runs UpdateSelectionInfo after a delay, so checkbox cascades, which raise a
        /// PropertyChanged per child, are counted once rather than per change.
        /// </summary>
        private readonly IScheduler<Action> _scheduler;
        /// <summary>
        /// Delay between the first node change of a burst and the recount it triggers.
        /// </summary>
        private static readonly TimeSpan ScheduleTimeSpan = TimeSpan.FromMilliseconds(150);

        /// <summary>
        /// Created on the first load and never replaced. Once cancelled, later loads also run with
        /// a cancelled token.
        /// </summary>
        private CancellationTokenSource _cts;

        private bool _isBusy;
        private bool _isSelectionInfoShown;
        private string _selectedInfo;
        private string _playlistTitle;
        private string _playlistId;
        private int _selectedTrackCount;
        private int _totalTrackCount;

        private ICommand _onLoadCommand;
        private ICommand _convertCommand;
        private ICommand _checkboxClickCommand;
        private ICommand _textBlockClickCommand;
        private ICommand _closeCommand;

        public string PlaylistTitle
        {
            get => _playlistTitle;
            set => Set(ref _playlistTitle, value);
        }

        public string PlaylistId
        {
            get => _playlistId;
            set => Set(ref _playlistId, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => Set(ref _isBusy, value);
        }

        public string SelectedInfo
        {
            get => _selectedInfo;
            set => Set(ref _selectedInfo, value);
        }

        public ObservableCollection<Node> NodeCollection
        {
            get => _nodeCollection;
            set => Set(ref _nodeCollection, value);
        }

        public bool IsSelectionInfoShown
        {
            get => _isSelectionInfoShown;
            set => Set(ref _isSelectionInfoShown, value);
        }

        public int SelectedTrackCount
        {
            get => _selectedTrackCount;
            set => Set(ref _selectedTrackCount, value);
        }

        public int TotalTrackCount
        {
            get => _totalTrackCount;
            set => Set(ref _totalTrackCount, value);
        }

        public FormatSelectorViewModel FormatSelectorViewModel { get; }

        /// <summary>
        /// The lambda is async, so the command returns at the first await while loading goes on;
        /// ConfigureAwait(false) lets the code after each await continue off the calling context.
        /// </summary>
        public ICommand OnLoadCommand => _onLoadCommand ?? (_onLoadCommand = new RelayCommand(async () => await OnLoadAsync().ConfigureAwait(false)));

        /// <summary>
        /// RelayCommand asks ConvertCanExecute whenever CommandManager requeries, which is why
        /// OnLoadAsync requests a requery after filling.
        /// </summary>
        public ICommand ConvertCommand => _convertCommand ?? (_convertCommand = new RelayCommand(OnConvert, ConvertCanExecute));

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(OnClose));

        public ICommand CheckboxClickCommand => _checkboxClickCommand ?? (_checkboxClickCommand = new RelayCommand<Node>(OnCheckboxClick));

        public ICommand TextBlockClickCommand => _textBlockClickCommand ?? (_textBlockClickCommand = new RelayCommand<Node>(OnTextBlockClick));

        public ConvertViewModel(IReadOnlyCollection<string> urls, ConversionFormat format, bool isHd,
            ITranslationService translationService, IYouTubePlaylistProvider youTubePlaylistProvider, IExceptionHandler exceptionHandler, INodeFiller nodeFiller,
            IMainWindowProvider mainWindowProvider, FormatSelectorViewModel.IFactory formatSelectorViewModelFactory)
        {
            _urls = urls;
            _youTubePlaylistProvider = youTubePlaylistProvider;
            _exceptionHandler = exceptionHandler;
            _nodeFiller = nodeFiller;

            // The selector starts from the caller's format and HD flag, so the dialog opens with
            // that choice already made.
            FormatSelectorViewModel = formatSelectorViewModelFactory.Create(FormatSelectorCornerType.LeftCorners, ButtonInitStyle.Vine);
            FormatSelectorViewModel.IsHDQuality = isHd;
            FormatSelectorViewModel.SelectedFormat = format;

            _executionTracker = new ExecutionTracker(() => IsBusy = true, () =>IsBusy = false);
            _selectedFormatString = translationService.Translate("SelectedFormatString");

            // Hooked before any node is added, so every node the filler adds gets its
            // PropertyChanged wired to the recount.
            NodeCollection.CollectionChanged += OnCollectionChanged;

            // Expired hands back the action given to Schedule, and Scheduler_OnExpired simply
            // invokes it.
            _scheduler = new Scheduler<Action>(new Clock(), new ConsoleLogger("ConverterViewModel"));
            _scheduler.Expired += Scheduler_OnExpired;

            // Owned by the main window and kept topmost so it stays in front of it.
            TypedView.Owner = mainWindowProvider.MainWindow;
            TypedView.Topmost = true;
            // Closing the window is this class's only path to Cleanup.
            TypedView.Closed += OnClosed;
        }

        private void OnClosed(object sender, EventArgs e)
        {
            Cleanup();
        }

        private void OnCheckboxClick(Node node)
        {
            // Re-applies the value IsChecked already holds through SetIsChecked, which is what
            // spreads it to the children and re-verifies the parent; GetChecked reads null as
            // false.
            var isChecked = node.Checker.GetChecked();
            node.Checker.SetIsChecked(isChecked, true);
        }

        private void OnClose()
        {
            // Null if OnLoadAsync has not run yet. Cancelling only stops further retry fetches for
            // the playlist being filled; it does not close the window.
            _cts?.Cancel();
        }

        private void OnTextBlockClick(Node node)
        {
            // Toggles from the current mark; an indeterminate null reads as false, so it becomes
            // true and checks every child.
            var isChecked = !node.Checker.GetChecked();
            node.Checker.SetIsChecked(isChecked, true);
        }

        private bool ConvertCanExecute()
        {
            // A node's TracksSelected counts only its checked children, so a playlist needs at
            // least one checked track to enable Convert; a node without children never does.
            return NodeCollection.Any(w => w.TracksSelected > 0);
        }

        private void Scheduler_OnExpired(object sender, EventArgs<Action> e)
        {
            e.Data.Invoke();
        }

        /// <summary>
        /// Added nodes start feeding the recount and removed ones stop, so nodes taken out of the
        /// collection no longer trigger UpdateSelectionInfo.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (Node oldNode in e.OldItems)
                {
                    oldNode.PropertyChanged -= OnPropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (Node newNode in e.NewItems)
                {
                    newNode.PropertyChanged += OnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Fires for any property of a top-level node, including the TracksSelected and TracksTotal
        /// notices a playlist node re-raises when its children change.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ScheduledUpdateSelectionInfo();
        }

        public IReadOnlyCollection<MediaSourceInfo> GetMediaSourceInfo()
        {
            // With one node, the result is that node's info or an empty array; otherwise every
            // node is mapped and nulls are dropped. Example: two playlists, one with 3 of 10
            // tracks checked and one with none, yield one playlist info holding 3 tracks.
            if (NodeCollection.Count == 1)
            {
                var info = NodeToMediaSourceInfo(NodeCollection.First());
                return info != null ? info.AsArray() : new MediaSourceInfo[0];
            }
            return NodeCollection.SelectArray(NodeToMediaSourceInfo).Where(w => w != null).ToArray();
        }

        private MediaSourceInfo NodeToMediaSourceInfo(Node node)
        {
            // A null node, missing info or any other type falls through to null, which the callers
            // filter out.
            switch (node?.MediaSourceInfo?.Type)
            {
                case MediaSourceType.Single:
                    return node.MediaSourceInfo;
                case MediaSourceType.Playlist:
                    // Only children whose IsChecked is exactly true count; unchecked or
                    // indeterminate children are left out.
                    var playlist = node.Children
                        .Where(w => w.Checker.IsChecked == true)
                        .Select(NodeToMediaSourceInfo)
                        .Where(w => w != null)
                        .ToList();
                    // A copy of the playlist info carrying only the checked tracks; a playlist
                    // with none checked becomes null and drops out of the result.
                    return playlist.Any() ? new MediaSourceInfo(node.MediaSourceInfo.Id, node.MediaSourceInfo.Title, node.MediaSourceInfo.Uploader, node.MediaSourceInfo.Duration,
                        node.MediaSourceInfo.PreviewUrl, node.MediaSourceInfo.Url, node.MediaSourceInfo.Type, playlist) : null;
            }

            return null;
        }

        private void OnConvert()
        {
            // Setting DialogResult on a window shown modally closes it with a true result.
            TypedView.DialogResult = true;
        }

        private async Task OnLoadAsync()
        {
            try
            {
                if (_cts == null)
                {
                    _cts = new CancellationTokenSource();
                }

                // IsBusy stays true until this block exits, and the scope is disposed before the
                // catch runs, so a failed load also clears it.
                using (_executionTracker.TrackExecution())
                {
                    var playlistUrls = new List<string>();
                    // Channel and user page URLs are expanded first, so their playlists come
                    // before the remaining URLs in playlistUrls and are filled first.
                    var channelUrls = _urls.Where(w => YoutubeUrlValidator.IsValidChannelUrl(w) || YoutubeUrlValidator.IsValidUserUrl(w)).ToList();

                    foreach (var channelUrl in channelUrls)
                    {
                        var channelPlayListUrls = await _youTubePlaylistProvider.GetPlayListsFromPage(channelUrl).ConfigureAwait(false);
                        playlistUrls.AddRange(channelPlayListUrls);
                    }

                    // Every other URL passes through unchanged; the filler builds nodes only for
                    // those that carry a playlist id.
                    playlistUrls.AddRange(_urls.Except(channelUrls));

                    foreach (var playListUrl in playlistUrls)
                    {
                        string pid = YoutubeUrlValidator.GetPlaylistIdFromUrl(playListUrl);

                        // Titles are fetched until one is non-blank. The first playlist with a
                        // title sets PlaylistTitle and PlaylistId, and later ids are skipped; a
                        // blank title leaves the check open for the next id.
                        if (!pid.IsNullOrWhiteSpace() && PlaylistTitle.IsNullOrWhiteSpace())
                        {
                            string title = await _youTubePlaylistProvider.GetYouTubePlaylistTitleAsync(pid).ConfigureAwait(false);
                            PlaylistTitle = title;
                            PlaylistId = pid;
                            // The count line is shown only once a title was found, and
                            // UpdateSelectionInfo does nothing while it is hidden.
                            IsSelectionInfoShown = !PlaylistTitle.IsNullOrWhiteSpace();
                        }
                    }

                    // Clears and refills NodeCollection. With a single URL, the filler rethrows
                    // its failure, which lands in the catch below.
                    await _nodeFiller.FillNodeCollectionAsync(NodeCollection, playlistUrls, _cts.Token).ConfigureAwait(false);
                    // Immediate recount. Children added by a queued call may arrive after it and
                    // are counted by the scheduled recount that their TracksTotal notices trigger.
                    UpdateSelectionInfo();
                    // The tracks came without user input, so Convert's CanExecute is asked again
                    // once the queued adds have run (CommandManager requeries only on input).
                    TypedView.Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
                }
            }
            catch (Exception e)
            {
                // Failures from channel expansion, title lookup or the filler's single-URL rethrow
                // all end here.
                _exceptionHandler.HandleException(e, ExceptionType.ProcessException, true);
            }
        }

        private void ScheduledUpdateSelectionInfo()
        {
            // Only one recount is pending at a time. Changes made while it waits still count,
            // because the recount reads the tree as it is when it runs.
            if (_scheduler.Count == 0)
            {
                _scheduler.Schedule(() => UpdateSelectionInfo(), ScheduleTimeSpan);
            }
        }

        private void UpdateSelectionInfo()
        {
            if (IsSelectionInfoShown)
            {
                // Playlist nodes contribute their checked-children count, and single-track nodes
                // contribute 1 when checked. Example: a playlist with 7 of 10 tracks checked plus
                // a checked single track gives 8 selected of 11 total.
                SelectedTrackCount = NodeCollection.Sum(w =>
                {
                    if (!IsSingleTrack(w))
                    {
                        return w.TracksSelected;
                    }

                    return w.Checker.IsChecked == true ? 1 : 0;
                });

                // A node without MediaSourceInfo is not a single track, so it adds its
                // TracksTotal, which is 0 for a playlist that failed before any track was added.
                TotalTrackCount = NodeCollection.Sum(w => IsSingleTrack(w) ? 1 : w.TracksTotal);
                SelectedInfo = string.Format(_selectedFormatString, SelectedTrackCount, TotalTrackCount);
            }
        }

        public override void Cleanup()
        {
            // Detaches the view, collection and scheduler handlers hooked in the constructor
            // before the base cleanup runs.
            ActionHelper.SafeCall(() => TypedView.Closed -= OnClosed);
            NodeCollection.CollectionChanged -= OnCollectionChanged;
            _scheduler.Expired -= Scheduler_OnExpired;
            base.Cleanup();
        }

        /// <summary>
        /// False for null or for a node without MediaSourceInfo; true only for Single-type info,
        /// which the filler gives to track children.
        /// </summary>
        internal static bool IsSingleTrack(Node node)
        {
            if (node == null)
            {
                return false;
            }

            return node.MediaSourceInfo?.Type == MediaSourceType.Single;
        }

        /// <summary>
        /// Creates the dialog model from the runtime choices of URLs, format and HD; the other
        /// constructor arguments must be supplied by the implementation.
        /// </summary>
        public interface IFactory
        {
            ConvertViewModel Create(IReadOnlyCollection<string> urls, ConversionFormat format, bool isHd);
        }
    }
}
