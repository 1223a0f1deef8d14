/*
 * Event data wrapping one value of type T, set at construction.
 */
using System;

namespace Mediadl.Framework
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
