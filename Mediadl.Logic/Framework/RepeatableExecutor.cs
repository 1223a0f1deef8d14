using System;
using System.Windows.Threading;

namespace Mediadl.Framework
{
    /// <summary>
    /// Calls the action every interval on the thread that created it (the UI thread for view
    /// models), from Start until Stop.
    /// </summary>
    public class RepeatableExecutor
    {
        private readonly DispatcherTimer _timer;

        public RepeatableExecutor(Action action, TimeSpan interval)
        {
            _timer = new DispatcherTimer { Interval = interval };
            _timer.Tick += (s, e) => action();
        }

        public void Start() => _timer.Start();

        public void Stop() => _timer.Stop();
    }
}
