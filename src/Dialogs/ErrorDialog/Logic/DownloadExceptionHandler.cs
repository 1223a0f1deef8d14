using System;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;

namespace MediaDownloader.Dialogs.ErrorDialog.Logic
{
    /// <summary>
    /// Download errors are shown as a tray notification and tracked.
    /// </summary>
    public class DownloadExceptionHandler : IDownloadExceptionHandler
    {
        private readonly IExceptionHandler _exceptionHandler;

        public DownloadExceptionHandler(IExceptionHandler exceptionHandler)
        {
            _exceptionHandler = exceptionHandler;
        }

        public void HandleException(Exception ex) =>
            _exceptionHandler.HandleException(ex, ExceptionType.Notification, true, NotificationMode.Notification);
    }
}
