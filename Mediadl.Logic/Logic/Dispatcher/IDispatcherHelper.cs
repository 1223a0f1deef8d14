using System;
using System.Threading.Tasks;

namespace Mediadl.Logic.Dispatcher
{
    public interface IDispatcherHelper
    {
        System.Windows.Threading.Dispatcher UIDispatcher { get; }

        /// <summary>
        /// Runs the action now when on the UI thread, otherwise queues it there without waiting.
        /// </summary>
        void CheckBeginInvokeOnUI(Action action);

        /// <summary>
        /// Runs the action on the UI thread; the task completes when it has run.
        /// </summary>
        Task RunAsync(Action action);
    }
}
