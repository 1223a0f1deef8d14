/*
 * Wraps an async delegate as a WPF command that refuses re-entry: Execute sets a running flag,
 * awaits the delegate and clears the flag in finally, raising CanExecuteChanged on each change so
 * bound controls disable and re-enable.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Mediadl.Framework.Wpf.Commands
{
    /// <summary>
    /// Runs an async delegate; the command cannot execute again while a run is in progress.
    /// </summary>
    public class AsyncRelayCommand : ICommand
    {
        private readonly Func<Task> _execute;
        private bool _isRunning;

        public AsyncRelayCommand(Func<Task> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => !_isRunning;

        public async void Execute(object parameter)
        {
            // Guards callers that invoke Execute without checking CanExecute first.
            if (_isRunning)
                return;

            SetRunning(true);
            try
            {
                await _execute();
            }
            finally
            {
                SetRunning(false);
            }
        }

        private void SetRunning(bool isRunning)
        {
            _isRunning = isRunning;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
