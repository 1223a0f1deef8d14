/*
 * Picks the UI dispatcher once, at construction, and routes work to it. CheckBeginInvokeOnUI is
 * fire-and-forget, while RunAsync returns a task that callers can await from any thread.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Threading;

namespace Mediadl.Logic.Dispatcher
{
    /// <summary>
    /// IDispatcherHelper over the application's dispatcher. It also initialises MvvmLight's static
    /// DispatcherHelper on the UI thread, which some view models use directly.
    /// </summary>
    public class DispatcherHelperAdapter : IDispatcherHelper
    {
        public DispatcherHelperAdapter()
        {
            // Without an Application object, the current thread's dispatcher is used, so
            // constructing this on a worker thread binds it to that thread.
            UIDispatcher = Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // DispatcherHelper.Initialize has to run on the UI thread. When the adapter is built
            // elsewhere, the call is invoked there synchronously.
            if (UIDispatcher.CheckAccess())
                DispatcherHelper.Initialize();
            else
                UIDispatcher.Invoke(DispatcherHelper.Initialize);
        }

        public System.Windows.Threading.Dispatcher UIDispatcher { get; }

        public void CheckBeginInvokeOnUI(Action action)
        {
            if (UIDispatcher.CheckAccess())
                action();
            else
                UIDispatcher.BeginInvoke(action);
        }

        public Task RunAsync(Action action)
        {
            // Off the UI thread, the action is queued and the dispatcher operation's task is
            // returned.
            if (!UIDispatcher.CheckAccess())
                return UIDispatcher.InvokeAsync(action).Task;

            // On the UI thread, the action runs inline, and an exception is returned as a faulted
            // task instead of being thrown to the caller.
            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }
    }
}
