/*
 * Backs the tray notify icon: it exposes lazily created commands to show or hide the main window
 * and to exit the app, and relays balloon display and timer resets to the NotifyIcon view.
 * OnShowHideWindow hides the main window only when it is the sole open window and visible; in
 * every other case it shows, restores and activates it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.MainWindowProvider;
using Mediadl.Logic.Shutdown;
using Mediadl.Logic.ViewModels;

namespace MediaDownloader.Notify.Logic
{
    public class NotifyViewModel : FlvtoViewModel<NotifyIcon>
    {
        private readonly IViewService _viewService;
        private readonly IMainWindowProvider _mainWindowProvider;
        private readonly IShutdownProvider _shutdownProvider;
        private ICommand _showHideWindowCommand;
        private ICommand _exitApplicationCommand;

        /// <summary>
        /// Each command is created on first access and cached, so bindings always receive the same
        /// instance.
        /// </summary>
        public ICommand ShowHideWindowCommand => _showHideWindowCommand ?? 
            (_showHideWindowCommand = new RelayCommand(OnShowHideWindow));

        public ICommand ExitApplicationCommand => _exitApplicationCommand ??
            (_exitApplicationCommand = new RelayCommand(() => _shutdownProvider.Shutdown(0)));

        public NotifyViewModel(IViewService viewService, IMainWindowProvider mainWindowProvider, IShutdownProvider shutdownProvider)
        {
            _viewService = viewService;
            _mainWindowProvider = mainWindowProvider;
            _shutdownProvider = shutdownProvider;
        }

        /// <summary>
        ///     Shows balloon
        /// </summary>
        /// <param name="balloon"></param>
        /// <param name="animation"></param>
        /// <param name="timeout"></param>
        public void ShowBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            TypedView.ShowCustomBalloon(balloon, animation, timeout);
        }

        public void ResetTimer()
        {
            TypedView.ResetBalloonCloseTimer();
        }

        private void OnShowHideWindow()
        {
            // Hiding needs exactly one open window and a visible main window; with a dialog also
            // open (count 2) the click brings the main window forward instead.
            if (_viewService.GetOpenedWindowsCount() == 1 && _mainWindowProvider.MainWindow.IsVisible)
            {
                _mainWindowProvider.MainWindow.Hide();
            }
            else
            {
                _mainWindowProvider.MainWindow.Show();
                // Setting Normal restores a minimized window, and Activate brings it to the
                // foreground after Show.
                _mainWindowProvider.MainWindow.WindowState = WindowState.Normal;
                _mainWindowProvider.MainWindow.Activate();
            }
        }
    }
}
