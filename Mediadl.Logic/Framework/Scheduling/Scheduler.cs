/*
 * Keeps each pending item with its due time and drives expiry with one one-shot Timer. Schedule
 * stores or replaces an item's due time and re-arms the timer for the earliest one. OnTimer takes
 * every due item out under the lock, re-arms the timer, then raises Expired for each item outside
 * the lock, logging a handler's exception and going on with the rest. After Dispose, Schedule and
 * late timer callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Mediadl.Framework.Logging;

namespace Mediadl.Framework.Scheduling
{
    public class Scheduler<T> : IScheduler<T>
    {
        private readonly IClock _clock;
        private readonly ILogger _logger;
        private readonly Dictionary<T, DateTime> _pending = new Dictionary<T, DateTime>();
        private readonly Timer _timer;
        private bool _isDisposed;

        public Scheduler(IClock clock, ILogger logger)
        {
            _clock = clock;
            _logger = logger;
            // The timer is created disarmed; Arm sets its first due time.
            _timer = new Timer(OnTimer);
        }

        public event EventHandler<EventArgs<T>> Expired;

        public int Count
        {
            get
            {
                lock (_pending)
                    return _pending.Count;
            }
        }

        public void Schedule(T item, TimeSpan delay)
        {
            lock (_pending)
            {
                if (_isDisposed)
                    return;
                _pending[item] = _clock.UtcNow + delay;
                Arm();
            }
        }

        public void Dispose()
        {
            lock (_pending)
            {
                _isDisposed = true;
                _pending.Clear();
                _timer.Dispose();
            }
        }

        private void Arm()
        {
            if (_pending.Count == 0)
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }

            // Example: items due in 5 s and 2 s arm the timer for 2 s, and an overdue item gives a
            // wait of zero, so the timer fires at once. The timer has no period, so it fires once
            // per arming.
            var wait = _pending.Values.Min() - _clock.UtcNow;
            _timer.Change(wait < TimeSpan.Zero ? TimeSpan.Zero : wait, Timeout.InfiniteTimeSpan);
        }

        private void OnTimer(object state)
        {
            T[] expired;
            lock (_pending)
            {
                if (_isDisposed)
                    return;
                var now = _clock.UtcNow;
                expired = _pending.Where(p => p.Value <= now).Select(p => p.Key).ToArray();
                foreach (var item in expired)
                    _pending.Remove(item);
                Arm();
            }

            // Handlers run without the lock, so they may call Schedule and do not hold up other
            // threads.
            foreach (var item in expired)
            {
                try
                {
                    Expired?.Invoke(this, new EventArgs<T>(item));
                }
                catch (Exception ex)
                {
                    _logger.Error("Expired handler failed", ex);
                }
            }
        }
    }
}
