using System;
using System.Diagnostics;
using System.Threading;
using Mediadl.Logic.Updater.Models;
using Mediadl.Settings;
using Mediadl.Settings.Enums;

namespace Mediadl.Logic.Updater.Checkers
{
    public interface IUpdateCheckService
    {
        /// <summary>Raised on a thread-pool thread after each check that finds a newer version.</summary>
        event EventHandler<UpdateEventArgs> UpdateFound;
    }

    /// <summary>
    /// Checks for an update every interval. Checking starts with the first subscriber to
    /// UpdateFound, so no result is raised before anyone listens; a failed check waits for the next.
    /// No check is made while the saved update mode is Never.
    /// </summary>
    public class UpdateCheckService : IUpdateCheckService, IDisposable
    {
        private readonly TimeSpan _interval;
        private readonly IUpdateChecker _updateChecker;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly object _lock = new object();
        private EventHandler<UpdateEventArgs> _updateFound;
        private Timer _timer;

        public UpdateCheckService(TimeSpan interval, IUpdateChecker updateChecker, IAppSettingsProvider appSettingsProvider)
        {
            _interval = interval;
            _updateChecker = updateChecker;
            _appSettingsProvider = appSettingsProvider;
        }

        public event EventHandler<UpdateEventArgs> UpdateFound
        {
            add
            {
                lock (_lock)
                {
                    _updateFound += value;
                    _timer ??= new Timer(_ => Check(), null, TimeSpan.Zero, _interval);
                }
            }
            remove
            {
                lock (_lock)
                    _updateFound -= value;
            }
        }

        private async void Check()
        {
            if (_appSettingsProvider.AppSettings.Common.UpdateMode == UpdateModeEnum.Never)
                return;
            try
            {
                var updateInfo = await _updateChecker.CheckAsync().ConfigureAwait(false);
                if (updateInfo != null)
                    _updateFound?.Invoke(this, new UpdateEventArgs(updateInfo));
            }
            catch (Exception e)
            {
                Trace.TraceWarning($"Update check failed: {e.Message}");
            }
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }

        public interface IFactory
        {
            UpdateCheckService Create(TimeSpan interval);
        }
    }
}
