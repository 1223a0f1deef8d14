/*
 * This view model backs a window for naming a new collection, and each new instance records a
 * create-collection start event with the Button source. The create command rejects a name that
 * matches an existing collection's title, ignoring case. Otherwise it adds the collection under a
 * folder of that name inside the download path and records success. Any failure goes to the
 * exception handler, and in every case the dialog result is then set to true on the UI thread.
 */
using MahApps.Metro.Controls;
using Mediadl.Framework;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Analytics.Enums;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Workflow;
using Mediadl.Settings;
using Mediadl.Storage.Models;
using GalaSoft.MvvmLight.Command;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MediaDownloader.Dialogs.CollectionAddDialog
{
    /// <summary>
    /// Логика взаимодействия для CollectionAddDialog.xaml
    /// </summary>
    public partial class CollectionAddDialog : MetroWindow
    {
        public CollectionAddDialog()
        {
            InitializeComponent();
        }
    }

    public class CollectionAddViewModel : FlvtoViewModel<CollectionAddDialog>
    {
        private readonly IMediaTaskProvider _mediaTaskProvider;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IDownloadSettings _downloadSettings;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly ICollectionAnalyticsProvider _collectionAnalyticsProvider;
        private string _newCollectionName;

        public string NewCollectionName
        {
            get { return _newCollectionName; }
            set { Set(ref _newCollectionName, value); }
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

        public CollectionAddViewModel(IMediaTaskProvider mediaTaskProvider, IExceptionHandler exceptionHandler, IDownloadSettings downloadSettings, IDispatcherHelper dispatcherHelper, ICollectionAnalyticsProvider collectionAnalyticsProvider)
        {
            _mediaTaskProvider = mediaTaskProvider;
            _exceptionHandler = exceptionHandler;
            _downloadSettings = downloadSettings;
            _dispatcherHelper = dispatcherHelper;
            _collectionAnalyticsProvider = collectionAnalyticsProvider;
            // Logged on construction, so each opened dialog counts as one attempt, even if create
            // is never invoked.
            _collectionAnalyticsProvider.TrackCreateCollectionStart(CollectionEventSourceEnum.Button);
        }

        private async Task OnCollectionCreateAsync()
        {
            try
            {
                var tasks = await _mediaTaskProvider.GetTasksAsync().ConfigureAwait(false);
                // Only Collection-type tasks count as duplicates: an existing collection "Rock"
                // blocks "rock", but a single track titled "rock" does not.
                if (tasks.Any(w => w.Title.IsEqualsIgnoreCase(NewCollectionName) && w.Type == MediaTaskType.Collection)) throw new Exception($"Collection {NewCollectionName} exist");
                // With download path C:\Music and name Rock the folder is C:\Music\Rock; a null
                // name ends in the catch block at the latest here, since Path.Combine rejects
                // null.
                var collectionPath = Path.Combine(_downloadSettings.DownloadPath, NewCollectionName);
                await _mediaTaskProvider.AddCollectionAsync(NewCollectionName, collectionPath).ConfigureAwait(false);
                _collectionAnalyticsProvider.TrackCreateCollectionSuccess(NewCollectionName);
            }
            catch (Exception ex)
            {
                // Duplicates and other failures are only reported here; the window is not kept
                // open for a retry.
                _exceptionHandler.HandleException(ex);
            }
            // Set after both success and a handled failure, so the result alone does not tell the
            // caller the collection was created.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => TypedView.DialogResult = true);
        }
    }
}
