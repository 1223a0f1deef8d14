/*
 * Decides whether an update is due by comparing the offered version with the app version
 * provider's value; only a strictly greater version counts, so an equal one gives false.
 */
using Mediadl.Analytics.Providers;
using Mediadl.Logic.Updater.Models;

namespace Mediadl.Logic.Updater.Checkers
{
    public interface IUpdateNeededChecker
    {
        bool IsUpdateNeeded(UpdateInfo updateInfo);
    }

    public class UpdateNeededChecker : IUpdateNeededChecker
    {
        private readonly IAppVersionProvider _appVersionProvider;

        public UpdateNeededChecker(IAppVersionProvider appVersionProvider)
        {
            _appVersionProvider = appVersionProvider;
        }

        public bool IsUpdateNeeded(UpdateInfo updateInfo) => updateInfo.Version > _appVersionProvider.GetAppVersion();
    }
}
