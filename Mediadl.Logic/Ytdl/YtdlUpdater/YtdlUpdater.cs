using System;

namespace Mediadl.Ytdl.YtdlUpdater
{
    public interface IYtdlUpdateChecker { }

    public class YtdlUpdateChecker : IYtdlUpdateChecker { }

    public interface IYtdlUpdateService { }

    public class YtdlUpdateService : IYtdlUpdateService
    {
        private readonly TimeSpan _automaticUpdateCheckInterval;

        public YtdlUpdateService(TimeSpan automaticUpdateCheckInterval)
        {
            _automaticUpdateCheckInterval = automaticUpdateCheckInterval;
        }

        public interface IFactory
        {
            YtdlUpdateService Create(TimeSpan automaticUpdateCheckInterval);
        }
    }
}
