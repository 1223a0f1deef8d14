using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.MainWindowProvider;
using MainWindowView = MediaDownloader.MainWindow.MainWindow;

namespace MediaDownloader.MainWindow.Logic
{
    [ExcludeFromCodeCoverage]
    public class MainWindowProvider : IMainWindowProvider
    {
        /// <summary>
        /// Reading this property can create and show the main window on first access, so even
        /// HideWindow may briefly show a window that did not exist yet.
        /// </summary>
        public Window MainWindow => Get();

        private static readonly object WindowLock = new object();

        private readonly IViewService _viewService;

        public MainWindowProvider(IViewService viewService)
        {
            _viewService = viewService;
        }

        public void HideWindow()
        {
            MainWindow.Hide();
        }

        public void ShowWindow()
        {
            MainWindow.Show();
        }

        private Window Get()
        {
            // Double-checked locking: the outer check skips the lock once a window exists, the
            // inner check stops two callers from each creating a window. WPF makes the first
            // window of the app its MainWindow, which may be a dialog opened before this one.
            if (!(Application.Current.MainWindow is MainWindowView))
            {
                lock (WindowLock)
                {
                    if (!(Application.Current.MainWindow is MainWindowView))
                    {
                        var window = _viewService.CreateWindow<MainViewModel>(WindowMode.Window);
                        Application.Current.MainWindow = window;
                        // The window is shown right after creation, so the first caller always
                        // gets a visible window.
                        window.Show();
                    }
                }
            }

            return Application.Current.MainWindow;
        }
    }
}
