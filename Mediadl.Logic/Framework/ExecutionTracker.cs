using System;
using System.Threading;

namespace Mediadl.Framework
{
    /// <summary>
    /// Counts open scopes: onFirstEnter runs when the first one opens, onLastLeave when the last
    /// one closes. Scopes may open and close on any thread.
    /// </summary>
    public class ExecutionTracker
    {
        private readonly Action _onFirstEnter;
        private readonly Action _onLastLeave;
        private int _count;

        public ExecutionTracker(Action onFirstEnter, Action onLastLeave)
        {
            _onFirstEnter = onFirstEnter;
            _onLastLeave = onLastLeave;
        }

        public IDisposable TrackExecution()
        {
            if (Interlocked.Increment(ref _count) == 1)
                _onFirstEnter?.Invoke();
            return new Scope(this);
        }

        private void Leave()
        {
            if (Interlocked.Decrement(ref _count) == 0)
                _onLastLeave?.Invoke();
        }

        private sealed class Scope : IDisposable
        {
            private ExecutionTracker _tracker;

            public Scope(ExecutionTracker tracker) => _tracker = tracker;

            public void Dispose() => Interlocked.Exchange(ref _tracker, null)?.Leave();
        }
    }
}
