using System;
using System.Threading.Tasks;
using System.Windows;
using Mediadl.Logic.Exceptions.Models;

namespace Mediadl.Logic.Exceptions
{
    /// <summary>
    /// UI-thread exceptions are reported and marked handled, so the program goes on. Unobserved
    /// task exceptions are only tracked. An exception of another thread ends the process after it
    /// is reported.
    /// </summary>
    public class GlobalExceptionHandler : IGlobalExceptionHandler
    {
        private readonly IExceptionHandler _exceptionHandler;

        public GlobalExceptionHandler(IExceptionHandler exceptionHandler)
        {
            _exceptionHandler = exceptionHandler;
        }

        public void Initialize()
        {
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                if (e.ExceptionObject is Exception exception)
                    _exceptionHandler.HandleException(exception, ExceptionType.Unhandled, notificationMode: NotificationMode.Silent);
            };

            if (Application.Current != null)
            {
                Application.Current.DispatcherUnhandledException += (s, e) =>
                {
                    e.Handled = true;
                    _exceptionHandler.HandleException(e.Exception, ExceptionType.Unhandled);
                };
            }

            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                e.SetObserved();
                _exceptionHandler.HandleException(e.Exception, ExceptionType.Unhandled, notificationMode: NotificationMode.Silent);
            };
        }
    }
}
