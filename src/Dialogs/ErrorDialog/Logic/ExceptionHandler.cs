using System;
using Mediadl.Framework.Logging;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Notify;

namespace MediaDownloader.Dialogs.ErrorDialog.Logic
{
    /// <summary>
    /// Logs every exception, then tells the user: the error dialog for Dialog and Show, a tray
    /// message for Notify and Notification, nothing for Silent, Never and OnlyDebug. Default
    /// follows the exception type: NonCritical is silent, Notification is a tray message, the
    /// rest open the dialog. Every tracking mode but DoNotTrack and NotTrackException sends it to
    /// the exception tracker.
    /// </summary>
    public class ExceptionHandler : IExceptionHandler
    {
        private readonly IViewService _viewService;
        private readonly ErrorViewModel.IFactory _errorViewModelFactory;
        private readonly IDispatcherHelper _dispatcherHelper;
        // Located on first use: the notify service is built from view models that take this handler.
        private readonly Func<INotifyService> _notifyService;
        private readonly IExceptionTracker _exceptionTracker;
        private readonly ILogger _logger;

        public ExceptionHandler(IViewService viewService, ErrorViewModel.IFactory errorViewModelFactory, IDispatcherHelper dispatcherHelper,
            Func<INotifyService> notifyService, IExceptionTracker exceptionTracker, ILoggerFactory loggerFactory)
        {
            _viewService = viewService;
            _errorViewModelFactory = errorViewModelFactory;
            _dispatcherHelper = dispatcherHelper;
            _notifyService = notifyService;
            _exceptionTracker = exceptionTracker;
            _logger = loggerFactory.Create(nameof(ExceptionHandler));
        }

        public void HandleException(Exception exception, ExceptionType exceptionType = ExceptionType.Handled, bool isHandled = false,
            NotificationMode notificationMode = NotificationMode.Default, TrackingMode trackingMode = TrackingMode.Default)
        {
            if (exception == null)
                return;

            _logger.Error($"{exceptionType} (handled: {isHandled}, notification: {notificationMode}, tracking: {trackingMode})", exception);

            if (trackingMode != TrackingMode.DoNotTrack && trackingMode != TrackingMode.NotTrackException)
                _exceptionTracker.TrackException(exception, exceptionType == ExceptionType.Unhandled && !isHandled);

            if (notificationMode == NotificationMode.Default)
            {
                notificationMode = exceptionType == ExceptionType.NonCritical ? NotificationMode.Silent
                    : exceptionType == ExceptionType.Notification ? NotificationMode.Notification
                    : NotificationMode.Dialog;
            }

            switch (notificationMode)
            {
                case NotificationMode.Dialog:
                case NotificationMode.Show:
                    _dispatcherHelper.CheckBeginInvokeOnUI(() => _viewService.OpenDialog(_errorViewModelFactory.Create(exception.Message)));
                    break;
                case NotificationMode.Notify:
                case NotificationMode.Notification:
                    _notifyService().TrayMessagePopup(exception.Message);
                    break;
            }
        }
    }
}
