using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Mediadl.Framework.Wpf.Utilities
{
    /// <summary>
    /// Runs the application only in the first process that takes the named mutex. A later launch
    /// sends its command line (without the executable path) through a named pipe to the first
    /// one, whose application gets it on the UI thread, and then returns.
    /// </summary>
    public static class SingleInstanceHelper<TApp> where TApp : Application, ISingleInstanceApp
    {
        private const int ConnectTimeoutMilliseconds = 3000;

        public static void TryExecute(string mutexName, Action action)
        {
            // The mutex is per session (Local\), pipes are machine-wide: a pipe of another user's
            // session would refuse this one's listener and end the process.
            var pipeName = mutexName + "." + System.Diagnostics.Process.GetCurrentProcess().SessionId;
            using (var mutex = new Mutex(true, mutexName, out var isFirst))
            {
                if (!isFirst)
                {
                    SendArguments(pipeName);
                    return;
                }

                var listener = new Thread(() => Listen(pipeName)) { IsBackground = true };
                listener.Start();
                try
                {
                    action();
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        private static void SendArguments(string pipeName)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(ConnectTimeoutMilliseconds);
                    // Windows lets only the foreground process (this launch) bring a window to the
                    // front; without this the first instance's Activate just flashes its taskbar button.
                    NativeMethods.AllowSetForegroundWindow(-1);
                    using (var writer = new StreamWriter(client))
                    {
                        var args = Environment.GetCommandLineArgs();
                        for (var i = 1; i < args.Length; i++)
                            writer.WriteLine(args[i]);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException)
            {
                // The first instance is not listening (yet); this launch just ends.
            }
        }

        private static void Listen(string pipeName)
        {
            while (true)
            {
                var args = new List<string>();
                try
                {
                    using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In))
                    {
                        server.WaitForConnection();
                        using (var reader = new StreamReader(server))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                                args.Add(line);
                        }
                    }
                }
                catch (IOException)
                {
                    continue;
                }

                if (Application.Current is TApp app)
                    app.Dispatcher.BeginInvoke(new Action(() => app.SignalExternalCommandLineArgs(args)));
            }
        }
    }

    internal static class NativeMethods
    {
        // ASFW_ANY (-1): any process may take the foreground. P/Invoke cannot live in a generic class.
        [DllImport("user32.dll")]
        internal static extern bool AllowSetForegroundWindow(int processId);
    }
}
