/*
 * Shows balloons of several kinds on the tray notify icon. Each public show method builds a
 * balloon view from a view model factory and passes it, with a slide animation and a timeout in
 * milliseconds, through ShowCustomBalloon to NotifyViewModel.ShowBalloon via the dispatcher
 * helper. The service listens to the update checker from construction until Dispose and remembers
 * whether the latest found update was critical. CanPopup combines that flag with the popup setting
 * and the open window count, and only convertible-link balloons are gated by it.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Mediadl.Common;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Notify;
using Mediadl.Logic.UrlChecker;
using Mediadl.Logic.Updater.Checkers;
using Mediadl.Logic.Updater.Models;
using Mediadl.Settings;
using MediaDownloader.Notify.ConvertibleLink;
using MediaDownloader.Notify.Raffle;
using MediaDownloader.Notify.TrayMessage;
using MediaDownloader.Notify.TrayNotify;

namespace MediaDownloader.Notify.Logic
{
    public class NotifyService : INotifyService, IDisposable
    {
        private readonly NotifyViewModel _notifyViewModel;
        private readonly IViewService _viewService;
        private readonly ConvertibleLinkViewModel.IFactory _convertibleLinkViewModelFactory;
        private readonly TrayNotifyViewModel.IFactory _trayNotifyViewModelFactory;
        private readonly TrayMessageViewModel.IFactory _trayMessageViewModelFactory;
        private readonly ICommonSettings _commonSettings;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IUpdateCheckService _updateCheckService;
        private readonly RaffleTrayViewModel.IFactory _raffleTrayViewModelFactory;

        /// <summary>
        /// Holds the IsCritical value of the most recent UpdateFound event; it stays false until an
        /// update is found.
        /// </summary>
        private bool _criticalUpdateExist;

        /// <summary>
        ///     Class constructor
        /// </summary>
        /// <param name="viewService"></param>
        /// <param name="trayMessageViewModelFactory"></param>
        /// <param name="notifyViewModel"></param>
        /// <param name="convertibleLinkViewModelFactory"></param>
        /// <param name="trayNotifyViewModelFactory"></param>
        /// <param name="commonSettings"></param>
        /// <param name="dispatcherHelper"></param>
        /// <param name="updateCheckService"></param>
        /// <param name="raffleTrayViewModelFactory"></param>
        public NotifyService(NotifyViewModel notifyViewModel, IViewService viewService,
            ConvertibleLinkViewModel.IFactory convertibleLinkViewModelFactory, TrayNotifyViewModel.IFactory trayNotifyViewModelFactory,
            TrayMessageViewModel.IFactory trayMessageViewModelFactory, ICommonSettings commonSettings, IDispatcherHelper dispatcherHelper,
            IUpdateCheckService updateCheckService, RaffleTrayViewModel.IFactory raffleTrayViewModelFactory)
        {
            _notifyViewModel = notifyViewModel;
            _viewService = viewService;
            _convertibleLinkViewModelFactory = convertibleLinkViewModelFactory;
            _trayNotifyViewModelFactory = trayNotifyViewModelFactory;
            _trayMessageViewModelFactory = trayMessageViewModelFactory;
            _commonSettings = commonSettings;
            _dispatcherHelper = dispatcherHelper;
            _updateCheckService = updateCheckService;
            _raffleTrayViewModelFactory = raffleTrayViewModelFactory;

            // This subscription keeps the service reachable from the update checker, so Dispose
            // must be called to remove it.
            _updateCheckService.UpdateFound += UpdateCheckServiceOnUpdateFound;
        }

        /// <summary>
        ///     Sets _criticalUpdateExist when update found
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateCheckServiceOnUpdateFound(object sender, UpdateEventArgs e)
        {
            // Each event overwrites the flag, so a later non-critical update clears an earlier
            // critical one and convertible-link balloons may show again.
            _criticalUpdateExist = e.IsCritical;
        }

        /// <summary>
        ///     Initializes NotifyService
        /// </summary>
        public void Initialize()
        {
            // Focus is requested through the dispatcher helper because the notify icon view is a
            // UI element.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => _notifyViewModel.TypedView.Focus());
        }

        /// <summary>
        ///     Shows custom balloon
        /// </summary>
        /// <param name="balloon"></param>
        /// <param name="animation"></param>
        /// <param name="timeout"></param>
        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            // Every balloon ends here, so the NotifyViewModel call reaches the notify icon through
            // CheckBeginInvokeOnUI; a null timeout is passed through unchanged.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => _notifyViewModel.ShowBalloon(balloon, animation, timeout));
        }

        /// <summary>
        ///     Shows convertible link notification
        /// </summary>
        /// <param name="checkResult"></param>
        public void NotifyConvertibleLink(VideoUrlCheckResult checkResult)
        {
            // Convertible-link balloons are suppressed silently, with no queuing, when CanPopup is
            // false.
            if (!CanPopup())
            {
                return;
            }

            // The view model is created with the shared NotifyViewModel and checkResult, and only
            // its View is kept as the balloon content.
            UIElement balloon = _convertibleLinkViewModelFactory.Create(checkResult, _notifyViewModel).View;
            // The configured TimeSpan is converted to whole milliseconds; for example, 10 seconds
            // becomes 10000.
            ShowCustomBalloon(balloon, PopupAnimation.Slide, (int) ConfigurationTokens.ClipboardCheckBaloonTimeout.TotalMilliseconds);
        }

        /// <summary>
        ///     Shows tray notification;
        /// </summary>
        public void TrayNotifyPopup()
        {
            UIElement balloon = _trayNotifyViewModelFactory.Create().View;
            // Unlike NotifyConvertibleLink, this balloon ignores CanPopup, so it shows even with
            // popups disabled or a critical update pending.
            ShowCustomBalloon(balloon, PopupAnimation.Slide, (int) ConfigurationTokens.ClipboardCheckBaloonTimeout.TotalMilliseconds);
        }

        /// <summary>
        ///     Shows tray message popup
        /// </summary>
        /// <param name="message"></param>
        /// <param name="timeoutInSeconds"></param>
        public void TrayMessagePopup(string message, int timeoutInSeconds = 0)
        {
            // The view model is created inside the dispatcher callback, so its view is built where
            // CheckBeginInvokeOnUI runs the action.
            _dispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                UIElement balloon = _trayMessageViewModelFactory.Create(message).View;

                // A timeoutInSeconds of 0 (the default) selects the configured balloon timeout;
                // any other value is scaled to milliseconds, so 5 becomes 5000.
                int timeout = timeoutInSeconds == 0 ? (int) ConfigurationTokens.ClipboardCheckBaloonTimeout.TotalMilliseconds 
                    : timeoutInSeconds * 1000;

                ShowCustomBalloon(balloon, PopupAnimation.Slide, timeout);
            });
        }

        /// <summary>
        ///     Shows balloon about raffle
        /// </summary>
        public void NotifyRaffle()
        {
            // The raffle balloon receives the shared NotifyViewModel so it can reset the icon's
            // balloon close timer when hovered.
            _dispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                UIElement balloon = _raffleTrayViewModelFactory.Create(_notifyViewModel).View;
                ShowCustomBalloon(balloon, PopupAnimation.Slide, (int)ConfigurationTokens.ClipboardCheckBaloonTimeout.TotalMilliseconds);
            });
        }

        /// <summary>
        ///     Determines, can balloon tips be shown
        /// </summary>
        /// <returns></returns>
        private bool CanPopup()
        {
            // All three conditions must hold: no critical update found, popups enabled in
            // settings, and at most one open window. For example, with the main window plus a
            // dialog open the count is 2 and popups are refused.
            return !_criticalUpdateExist && _commonSettings.IsShowPopups && !(_viewService.GetOpenedWindowsCount() > 1);
        }

        /// <summary>
        ///     Deinitializes NotifyService
        /// </summary>
        public void Dispose()
        {
            // Removes the handler added in the constructor, after which critical-update state is
            // no longer tracked.
            _updateCheckService.UpdateFound -= UpdateCheckServiceOnUpdateFound;
        }
    }
}
