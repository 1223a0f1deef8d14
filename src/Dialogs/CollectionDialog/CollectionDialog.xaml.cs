/*
 * This view model backs a window that moves the selected tracks into a collection, and it has an
 * inline form for creating a collection. Only single-track decorators are kept from the given
 * tasks. The constructor starts two background jobs: one fills Collections with the provider's
 * Collection-type tasks and preselects the collection holding a lone track, the other logs a
 * move-start analytics event for each track. Collections is registered for WPF collection
 * synchronization on a shared static lock, so refills made under that lock can run off the UI
 * thread. Creating a collection hides the form and reloads the list with the new entry selected.
 * The move command moves each unlocked track not already in the selected collection, hands the
 * gathered failures to the exception handler and then sets the dialog result to true.
 */
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Analytics.Enums;
using Mediadl.Logic.ViewModels;
using MahApps.Metro.Controls;
using Mediadl.Analytics.Models;
using Mediadl.Framework;
using Mediadl.Framework.Collections;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Workflow;
using Mediadl.Logic.Workflow.Models;
using Mediadl.OperatingSystem.IO;
using Mediadl.Settings;
using Mediadl.Storage.Models;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.IO;

namespace MediaDownloader.Dialogs.CollectionDialog
{
    /// <summary>
    /// Interaction logic for CollectionDialog.xaml
    /// </summary>
    public partial class CollectionDialog : MetroWindow
    {
        public CollectionDialog()
        {
            InitializeComponent();
        }
    }

    public class CollectionViewModel : FlvtoViewModel<CollectionDialog>
    {
        public interface IFactory
        {
            /// <summary>
            /// The tasks passed here are filtered down to MediaTaskSingleDecorator instances in the
            /// constructor.
            /// </summary>
            CollectionViewModel Create(IReadOnlyCollection<MediaTaskDecoratorBase> mediaTasks);
        }

        /// <summary>
        /// Static, so every instance shares one lock for both the WPF binding registration and the
        /// refill in LoadCollectionsWithSelectionAsync.
        /// </summary>
        private static readonly object CollectionsLockObject = new object();
        private readonly IReadOnlyCollection<MediaTaskDecoratorBase> _mediaTasks;
        private readonly IMediaTaskProvider _mediaTaskProvider;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IDownloadSettings _downloadSettings;
        private readonly IFileProvider _fileProvider;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly ICollectionAnalyticsProvider _collectionAnalyticsProvider;
        private ObservableCollection<MediaTaskDecoratorBase> _collections;
        private MediaTaskDecoratorBase _selectedCollectionItem;
        private bool _isAddCollectionControlVisible;
        private string _newCollectionName;



        public MediaTaskDecoratorBase SelectedCollectionItem
        {
            get { return _selectedCollectionItem; }
            set { Set(ref _selectedCollectionItem, value); }
        }


        public bool IsAddCollectionControlVisible
        {
            get { return _isAddCollectionControlVisible; }
            private set { Set(ref _isAddCollectionControlVisible, value); }
        }




        public string NewCollectionName
        {
            get { return _newCollectionName; }
            set { Set(ref _newCollectionName, value); }
        }

        public ObservableCollection<MediaTaskDecoratorBase> Collections
        {
            get { return _collections; }
            private set
            {
                _collections = value;
                // Registering the lock lets WPF bindings cope with changes made from non-UI
                // threads, as long as the writers hold the same lock, which the refill does.
                BindingOperations.EnableCollectionSynchronization(_collections, CollectionsLockObject);
            }
        }

        private ICommand _collectionCreateCommand;
        public ICommand CollectionCreateCommand
        {
            get
            {
                return _collectionCreateCommand ??
                       (_collectionCreateCommand = new RelayCommand(async () => await OnCollectionCreateAsync().ConfigureAwait(false)));
            }
        }

        private ICommand _cancelCreateCommand;
        public ICommand CancelCreateCommand
        {
            get
            {
                return _cancelCreateCommand ?? (_cancelCreateCommand = new RelayCommand(OnCancelCreate));
            }
        }


        private ICommand _showAddCollectionCommand;
        public ICommand ShowAddCollectionCommand
        {
            get
            {
                return _showAddCollectionCommand ?? (_showAddCollectionCommand = new RelayCommand(OnShowAddCollection));
            }
        }

        private ICommand _moveTrackToCollectionCommand;
        public ICommand MoveTrackToCollectionCommand
        {
            get { return _moveTrackToCollectionCommand ?? (_moveTrackToCollectionCommand = new RelayCommand(async () => await OnMoveTrackToCollectionAsync().ConfigureAwait(false))); }
        }

        public CollectionViewModel(IReadOnlyCollection<MediaTaskDecoratorBase> mediaTasks, IMediaTaskProvider mediaTaskProvider,
            IExceptionHandler exceptionHandler, IDownloadSettings downloadSettings, IFileProvider fileProvider, IDispatcherHelper dispatcherHelper,
            ICollectionAnalyticsProvider collectionAnalyticsProvider)
        {
            _mediaTaskProvider = mediaTaskProvider;
            _exceptionHandler = exceptionHandler;
            _downloadSettings = downloadSettings;
            _fileProvider = fileProvider;
            _dispatcherHelper = dispatcherHelper;
            _collectionAnalyticsProvider = collectionAnalyticsProvider;
            // Any other decorator type is dropped; if none remain, the move command reports "Track
            // not selected" and no start analytics are sent.
            _mediaTasks = mediaTasks.OfType<MediaTaskSingleDecorator>().ToArray();

           
            // Created before the loading task starts, so the refill always finds a non-null,
            // synchronized collection.
            Collections = new ObservableCollection<MediaTaskDecoratorBase>();
            // Not awaited, so the window can appear before the list is filled.
            Task.Run(() => LoadCollectionsWithSelectionAsync());
            // Runs alongside the load, and each of the two jobs calls GetTasksAsync on its own.
            Task.Run(() => SendMoveFileStartAnalyticsAsync()).ConfigureAwait(false);
        }

        private async Task SendMoveFileStartAnalyticsAsync()
        {
            try
            {
                // With no single tracks there is nothing to report.
                if (!_mediaTasks.Any()) return;
                var tasks = await _mediaTaskProvider.GetTasksAsync().ConfigureAwait(false);
                // For example, three tracks give three events, each flagged as multi-track; one
                // track gives one event flagged false.
                var isMultiTrack = _mediaTasks.Count > 1;
                foreach (var mediaTask in _mediaTasks)
                {
                    // The track's current container is the first playlist decorator whose Children
                    // include it; its Type, or null if there is none, goes to analytics.
                    MediaTaskDecoratorBase collection = tasks.FirstOrDefault(w => w is MediaTaskPlaylistDecorator && w.Children != null && w.Children.Contains(mediaTask));
                    _collectionAnalyticsProvider.TrackMoveFileToCollectionStart(mediaTask.ConversionFormat, mediaTask.ConversionParameters.IsHd, collection?.Type, isMultiTrack);
                }
            }
            catch{}
        }

        private async Task OnMoveTrackToCollectionAsync()
        {
            try
            {
                // Checked first, so with no selection no track is touched.
                if (SelectedCollectionItem == null)
                {
                    throw new Exception("Collection not selected");
                }

                if (!_mediaTasks.Any())
                {
                    throw new NullReferenceException("Track not selected");
                }

                var exList = new List<Exception>();
                foreach (var mediaTask in _mediaTasks)
                {
                    try
                    {
                        // A locked file becomes that track's failure, and the loop goes on with
                        // the remaining tracks.
                        if (_fileProvider.IsFileLocked(mediaTask.FilePath))
                        {
                            throw new Exception("File locked: " + mediaTask.FilePath);
                        }
  
                        // A track already in the target is skipped with no error and no analytics.
                        if (!_selectedCollectionItem.Children.Contains(mediaTask))
                        {
                            await _mediaTaskProvider.MoveToCollectionAsync(mediaTask, SelectedCollectionItem).ConfigureAwait(false);
                            // Reports the target's title and its child count as read after the
                            // move call.
                            _collectionAnalyticsProvider.TrackMoveFileToCollectionSuccess(mediaTask.ConversionFormat, mediaTask.ConversionParameters.IsHd, SelectedCollectionItem.Title, SelectedCollectionItem.Children.Count);
                        }
                    }
                    catch (Exception ex)
                    {
                        exList.Add(ex);
                    }
                }

                // For example, with three tracks of which one is locked, two are moved and an
                // AggregateException holding the one failure goes to the handler.
                if (exList.Any())
                {
                    throw new AggregateException(exList);
                }
            }
            catch (Exception ex)
            {
                _exceptionHandler.HandleException(ex);
            }
            // Reached after success or a handled failure, so the dialog result is true either way.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => TypedView.DialogResult = true);
        }

        private async Task OnCollectionCreateAsync()
        {
            try
            {
                var downloadPath = Path.Combine(_downloadSettings.DownloadPath, NewCollectionName);
                await _mediaTaskProvider.AddCollectionAsync(NewCollectionName, downloadPath).ConfigureAwait(false);
                // Kept before the property is cleared, because the analytics call and the
                // reselection below still need the name.
                var createdCollection = NewCollectionName;
                IsAddCollectionControlVisible = false;
                NewCollectionName = string.Empty;
                _collectionAnalyticsProvider.TrackCreateCollectionSuccess(createdCollection);

                // Reloading with the name selects the new collection by a case-insensitive title
                // match.
                await LoadCollectionsWithSelectionAsync(createdCollection).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // If AddCollectionAsync fails, the form stays visible and the typed name is kept,
                // since those steps come after the add.
                _exceptionHandler.HandleException(ex);
            }
        }



        private void OnCancelCreate()
        {

            IsAddCollectionControlVisible = false;
            NewCollectionName = string.Empty;
        }

        /// <summary>
        /// Without a name, a collection is preselected only for exactly one track, as the one
        /// holding it; with a name, the collection with that title is selected.
        /// </summary>
        private async Task LoadCollectionsWithSelectionAsync(string collectionName = null)
        {
            var tasks = await _mediaTaskProvider.GetTasksAsync().ConfigureAwait(false);
            var collections = tasks.Where(w => w.Type == MediaTaskType.Collection);

            // Clear and refill happen under the lock registered for binding, so bound readers
            // using that lock do not see a half-filled list.
            lock (CollectionsLockObject)
            {
                Collections.Clear();
                Collections.AddRange(collections);
            }

            if (collectionName.IsNullOrWhiteSpace())
            {
                // With zero tracks or several there is no single container to pick, so the
                // selection is left unchanged.
                if (_mediaTasks.Count != 1)
                {
                    return;
                }
                
                // Picks the first collection whose Children contain the lone track; if none does,
                // the selection stays as it was.
                MediaTaskDecoratorBase wrapperCollectionForTrack = Collections.FirstOrDefault(w => w.Children.Contains(_mediaTasks.FirstOrDefault()));
                if (wrapperCollectionForTrack != null)
                {
                    SelectedCollectionItem = wrapperCollectionForTrack;
                }
                return;
            }

            // If no title matches, the previous selection remains.
            MediaTaskDecoratorBase createdCollection = Collections.FirstOrDefault(w => w.Title.IsEqualsIgnoreCase(collectionName));
            if (createdCollection != null)
            {
                SelectedCollectionItem = createdCollection;
            }
        }

        private void OnShowAddCollection()
        {
            IsAddCollectionControlVisible = true;
            // The Problem source tells this entry point apart from the Button source logged by
            // CollectionAddViewModel.
            _collectionAnalyticsProvider.TrackCreateCollectionStart(CollectionEventSourceEnum.Problem);
        }
    }
}
