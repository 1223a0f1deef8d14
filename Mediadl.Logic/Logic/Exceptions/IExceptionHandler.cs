using System;
using Mediadl.Logic.Exceptions.Models;

namespace Mediadl.Logic.Exceptions
{
    public interface IExceptionHandler
    {
        /// <summary>
        /// Reports an exception: tells the user as notificationMode says (by default as the
        /// exceptionType implies) and tracks it as trackingMode says. isHandled: the caller caught
        /// it and goes on.
        /// </summary>
        void HandleException(Exception exception, ExceptionType exceptionType = ExceptionType.Handled, bool isHandled = false,
            NotificationMode notificationMode = NotificationMode.Default, TrackingMode trackingMode = TrackingMode.Default);
    }
}
