/*
 * Resolves view models from the Grace locator and shows their views, which must be Window
 * instances, either modelessly or as owned modal dialogs. Close requests arrive through the
 * messenger, and any window whose DataContext is the message's sender is closed. Counting and
 * closing run through the application dispatcher so they also work when called from another
 * thread.
 */
using System;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Grace.DependencyInjection;
using Mediadl.Logic.ViewModels;

namespace Mediadl.Framework.Wpf.Dialogs
{
    public class ViewService : IViewService
    {
        private readonly ILocatorService _locator;

        public ViewService(IMessenger messenger, ILocatorService locator)
        {
            _locator = locator;
            // Subscribing in the constructor means close requests are handled from the moment the
            // service exists.
            messenger.Register<RequestCloseMessage>(this, OnRequestClose);
        }

        public Window CreateWindow<TViewModel>(WindowMode mode) where TViewModel : IViewModel =>
            GetWindow(_locator.Locate<TViewModel>(), mode);

        public bool? OpenDialog<TViewModel>() where TViewModel : IViewModel => OpenDialog(_locator.Locate<TViewModel>());

        public bool? OpenDialog(IViewModel viewModel) => GetWindow(viewModel, WindowMode.Dialog).ShowDialog();

        public void OpenWindow(IViewModel viewModel) => GetWindow(viewModel, WindowMode.Window).Show();

        public int GetOpenedWindowsCount()
        {
            var application = Application.Current;
            if (application == null)
                return 0;
            // With no application the count is 0; hidden but unclosed windows are not counted.
            return application.Dispatcher.Invoke(() => application.Windows.OfType<Window>().Count(w => w.IsVisible));
        }

        /// <summary>
        /// A dialog is owned by the active window (or the main window) so it opens over it.
        /// </summary>
        private static Window GetWindow(IViewModel viewModel, WindowMode mode)
        {
            if (!(viewModel.View is Window window))
                throw new InvalidOperationException($"The view of {viewModel.GetType().Name} is not a window.");

            // An owner already set is kept; the active window is preferred over the main window,
            // and a window never owns itself or goes under a hidden owner.
            if (mode == WindowMode.Dialog && window.Owner == null)
            {
                var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                            ?? Application.Current?.MainWindow;
                if (owner != null && owner != window && owner.IsVisible)
                    window.Owner = owner;
            }

            return window;
        }

        private void OnRequestClose(RequestCloseMessage message)
        {
            var application = Application.Current;
            application?.Dispatcher.Invoke(() =>
            {
                // ToArray copies the matches first, because closing a window removes it from
                // Application.Windows during the enumeration.
                foreach (var window in application.Windows.OfType<Window>().Where(w => w.DataContext == message.Sender).ToArray())
                    window.Close();
            });
        }
    }
}
