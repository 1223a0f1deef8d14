using System;

namespace Mediadl.Framework.Scheduling
{
    /// <summary>
    /// Raises Expired with an item once its delay has passed, on a pool thread. Scheduling an item
    /// that is already pending (by Equals) moves its time instead of adding it again.
    /// </summary>
    public interface IScheduler<T> : IDisposable
    {
        event EventHandler<EventArgs<T>> Expired;

        /// <summary>
        /// The number of pending items.
        /// </summary>
        int Count { get; }

        void Schedule(T item, TimeSpan delay);
    }
}
