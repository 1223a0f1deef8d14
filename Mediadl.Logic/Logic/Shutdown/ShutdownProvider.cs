using System;
using System.Windows;

namespace Mediadl.Logic.Shutdown
{
    /// <summary>
    /// Ends the application with the exit code, from any thread.
    /// </summary>
    public class ShutdownProvider : IShutdownProvider
    {
        public void Shutdown(int exitCode)
        {
            var application = Application.Current;
            if (application == null)
                Environment.Exit(exitCode);
            else
                application.Dispatcher.BeginInvoke(new Action(() => application.Shutdown(exitCode)));
        }
    }
}
