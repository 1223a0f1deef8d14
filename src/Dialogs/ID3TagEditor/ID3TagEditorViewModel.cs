/*
 * Lets a user view and edit the ID3 tags and cover art of one media file. When the view loads, a
 * background task reads the tags and cover through the tag editor and copies them into bindable
 * properties on the UI dispatcher. Adding or removing a cover only changes in-memory state and the
 * pending cover path; saving writes the text tags, and the cover only if it changed, then sets the
 * dialog result. An execution tracker keeps IsBusy raised during load and save. Errors go to the
 * exception handler, shown for I/O failures during load and for any save failure, and silent
 * otherwise.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Mediadl.Analytics.Models;
using Mediadl.Framework;
using Mediadl.ID3Tags;
using Mediadl.ID3Tags.Models;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Workflow.Models;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.OperatingSystem.IO;
using Microsoft.Win32;

namespace MediaDownloader.Dialogs.ID3TagEditor
{
    public class ID3TagEditorViewModel : FlvtoViewModel<ID3TagEditorDialog>
    {
        private readonly MediaTaskDecoratorBase _mediaTaskDecoratorBase;
        private readonly IFileProvider _fileProvider;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly ID3TagsEditor _id3TagsEditor;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IClientTracker _clientTracker;
        private readonly ExecutionTracker _executionTracker;

        private BitmapImage? _cover;
        private bool _isBusy;
        private string? _commits;
        private string? _title;
        private string? _performer;
        private string? _albumArtist;
        private string? _album;
        private string? _genre;
        private string? _year;
        private string? _track;
        private string? _discNumber;
        private string? _composer;
        private string? _lyrics;
        private string? _comment;
        /// <summary>
        /// Set by adding or removing a cover and cleared by each load, so SaveTags rewrites the
        /// cover only after a user change.
        /// </summary>
        private bool _isCoverChanged;
        /// <summary>
        /// Path of the chosen image, or null after removal; SaveTags passes it to SetCoverImage as
        /// it stands.
        /// </summary>
        private string? _coverPath;
        private bool? _isAudio;

        public BitmapImage? Cover
        {
            get => _cover;
            set => Set(ref _cover, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => Set(ref _isBusy, value);
        }

        public string? Commits
        {
            get => _commits;
            set => Set(ref _commits, value);
        }

        public string? Title
        {
            get => _title;
            set => Set(ref _title, value);
        }

        public string? Performer
        {
            get => _performer;
            set => Set(ref _performer, value);
        }

        public string? AlbumArtist
        {
            get => _albumArtist;
            set => Set(ref _albumArtist, value);
        }

        public string? Album
        {
            get => _album;
            set => Set(ref _album, value);
        }
       
        public string? Genre
        {
            get => _genre;
            set => Set(ref _genre, value);
        }

        public string? Year
        {
            get => _year;
            set => Set(ref _year, value);
        }

        public string? Track
        {
            get => _track;
            set => Set(ref _track, value);
        }

        public string? DiscNumber
        {
            get => _discNumber;
            set => Set(ref _discNumber, value);
        }

        public string? Composer
        {
            get => _composer;
            set => Set(ref _composer, value);
        }

        public string? Lyrics
        {
            get => _lyrics;
            set => Set(ref _lyrics, value);
        }

        public string? Comment
        {
            get => _comment;
            set => Set(ref _comment, value);
        }

        public bool? IsAudio
        {
            get => _isAudio;
            set => Set(ref _isAudio, value);
        }

        private ICommand? _removeCoverCommand;

        /// <summary>
        /// Each command is created on first access and reused through the cached field.
        /// </summary>
        public ICommand RemoveCoverCommand => _removeCoverCommand ??= new RelayCommand(OnRemoveCover);

        private ICommand? _addCoverCommand;

        public ICommand AddCoverCommand => _addCoverCommand ??= new RelayCommand(OnAddCover);

        private ICommand? _loadedCommand;

        public ICommand LoadedCommand => _loadedCommand ??= new RelayCommand(OnLoaded);

        private ICommand? _saveCommand;

        public ICommand SaveCommand => _saveCommand ??= new RelayCommand(OnSave);

        public ID3TagEditorViewModel(
            MediaTaskDecoratorBase mediaTaskDecoratorBase,
            IFileProvider fileProvider,
            IDispatcherHelper dispatcherHelper,
            ID3TagsEditor id3TagsEditor,
            IExceptionHandler exceptionHandler,
            IClientTracker clientTracker)
        {
            _mediaTaskDecoratorBase = mediaTaskDecoratorBase;
            _fileProvider = fileProvider;
            _dispatcherHelper = dispatcherHelper;
            _id3TagsEditor = id3TagsEditor;
            _exceptionHandler = exceptionHandler;
            _clientTracker = clientTracker;
            // The callbacks raise and clear IsBusy; each using block over TrackExecution below
            // brackets one busy period.
            _executionTracker = new ExecutionTracker(() => IsBusy = true, () => IsBusy = false);

            // Reported once per view model, with no action value, as soon as it is built.
            _clientTracker.TrackId3Tag("Open", null);

            // Cover is still null here, so IsAudio starts as the media task's audio flag until a
            // cover is loaded.
            SetupImageIconsVisibility();
        }

        /// <summary>
        /// Create takes only the media task, so the other constructor dependencies are not passed
        /// through this interface.
        /// </summary>
        [UsedImplicitly]
        public interface IFactory
        {
            [NotNull]
            ID3TagEditorViewModel Create(MediaTaskDecoratorBase mediaTaskDecoratorBase);
        }

        private void OnLoaded()
        {
            // Runs the file reads off the UI thread. The task is not awaited, so LoadTagsAsync
            // catches its own exceptions.
            Task.Run(LoadTagsAsync);
        }

        private void OnSave()
        {
            using (_executionTracker.TrackExecution())
                SaveTags();

            // SaveTags catches its own exceptions, so this line runs whether or not the write
            // succeeded.
            TypedView.DialogResult = true;
        }

        private void OnAddCover()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png"
            };

            var result = dialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only true means a file was picked;
            // cancelling leaves the current cover untouched.
            if (result.HasValue && result.Value)
                GetImageFromFile(dialog.FileName);
        }

        private void OnRemoveCover()
        {
            _coverPath = null;
            // Marking the change makes SaveTags call SetCoverImage with the null path.
            _isCoverChanged = true;
            Cover = null;

            SetupImageIconsVisibility();
        }

        private void GetImageFromFile(string filename)
        {
            // Returns quietly on a blank name or a missing file, so no error is reported.
            if (string.IsNullOrWhiteSpace(filename) || !_fileProvider.FileExists(filename))
                return;

            try
            {
                using var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the image stays usable after
                // the using declaration closes the file.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = fileStream;
                image.EndInit();

                // These assignments come after EndInit, so a decode failure keeps the previous
                // cover and path.
                Cover = image;
                _coverPath = filename;
                _isCoverChanged = true;

                SetupImageIconsVisibility();
            }
            catch (Exception e)
            {
                _exceptionHandler.HandleException(e, ExceptionType.Handled, true, NotificationMode.Silent, TrackingMode.Default);
            }
        }

        private void SaveTags()
        {
            Exception? exception = null;

            try
            {
                // Throwing here sends a missing file to the catch below, where it is shown to the
                // user and tracked as unfinished.
                if (!_fileProvider.FileExists(_mediaTaskDecoratorBase.FilePath))
                    throw new FileNotFoundException($"File not found: {_mediaTaskDecoratorBase.FilePath}");

                // A failed parse leaves 0: an empty Year, "abc" or "-1" all become 0, which the
                // load step turns back into an empty field.
                uint.TryParse(DiscNumber, out var disc);
                uint.TryParse(Year, out var year);
                uint.TryParse(Track, out var track);

                var info = new ID3TagsInfo(Title!, Performer, Album, AlbumArtist, Composer, Genre, Lyrics, Comment, year,
                    disc, track);

                _id3TagsEditor.SetTags(_mediaTaskDecoratorBase.FilePath, info);

                // An untouched cover is not rewritten, even if the text tags were saved.
                if (_isCoverChanged)
                    _id3TagsEditor.SetCoverImage(_mediaTaskDecoratorBase.FilePath, _coverPath);
            }
            catch (Exception e)
            {
                _exceptionHandler.HandleException(e, ExceptionType.Handled, true, NotificationMode.Show, TrackingMode.Default);
                exception = e;
            }

            // The Save event records "finished" only when no step in the try block threw.
            var trackAction = exception == null ? "finished" : "unfinished";
            _clientTracker.TrackId3Tag("Save", trackAction);
        }

        private async Task LoadTagsAsync()
        {
            // The busy period covers reading, dispatching and updating icon state.
            using (_executionTracker.TrackExecution())
            {
                try
                {
                    if (!_fileProvider.FileExists(_mediaTaskDecoratorBase.FilePath))
                        throw new FileNotFoundException($"File not found: {_mediaTaskDecoratorBase.FilePath}");

                    var info = _id3TagsEditor.GetTags(_mediaTaskDecoratorBase.FilePath);
                    BitmapImage? cover = null;

                    // A cover failure is logged silently and leaves the cover null, so the text
                    // tags still load.
                    try
                    {
                        cover = _id3TagsEditor.GetCoverImage(_mediaTaskDecoratorBase.FilePath);
                    }
                    catch (Exception e)
                    {
                        _exceptionHandler.HandleException(e, ExceptionType.Handled, true, NotificationMode.Silent, TrackingMode.Default);
                    }

                    // Bound properties are set on the dispatcher thread. Clearing _isCoverChanged
                    // there drops any pending cover edit in favour of the file's current cover.
                    await _dispatcherHelper.RunAsync(() =>
                    {
                        _isCoverChanged = false;

                        Title = info.Title;
                        Performer = info.Performer;
                        AlbumArtist = info.AlbumArtist;
                        Album = info.Album;
                        Composer = info.Composer;
                        Lyrics = info.Lyrics;
                        Comment = info.Comment;
                        Genre = info.Genre;
                        // A value of 0 means absent. For example, Disc 0 shows an empty field and
                        // Disc 2 shows "2".
                        DiscNumber = info.Disc > 0 ? info.Disc.ToString() : null;
                        Year = info.Year > 0 ? info.Year.ToString() : null;
                        Track = info.Track > 0 ? info.Track.ToString() : null;
                        Cover = cover;
                    });

                    // Awaiting the dispatcher call first means this sees the newly loaded Cover.
                    SetupImageIconsVisibility();
                }
                catch (IOException e)
                {
                    _exceptionHandler.HandleException(e, ExceptionType.Handled, true, NotificationMode.Show, TrackingMode.Default);
                }
                catch (Exception e)
                {
                    _exceptionHandler.HandleException(e, ExceptionType.Handled, true, NotificationMode.Silent, TrackingMode.Default);
                }
            }
        }

        private void SetupImageIconsVisibility()
        {
            // IsAudio is null while a cover is present and falls back to the media task's flag
            // otherwise. For example, removing the cover of an audio file sets it to true.
            IsAudio = Cover != null ? (bool?)null : _mediaTaskDecoratorBase.IsAudio;
        }
    }
}
