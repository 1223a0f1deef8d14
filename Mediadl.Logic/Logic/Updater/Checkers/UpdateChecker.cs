/*
 * Fetches the update feed text through the web client provider, turns it into an UpdateInfo with
 * the builder, and hands that to the needed-checker, which compares it with the running version.
 * CheckAsync returns the feed's UpdateInfo only when the checker says an update is needed,
 * otherwise null. A failed download or build is not caught here and propagates to the caller.
 */
using System.Threading.Tasks;
using Mediadl.Logic.Network;
using Mediadl.Logic.Updater.Builders;
using Mediadl.Logic.Updater.Models;

namespace Mediadl.Logic.Updater.Checkers
{
    public interface IUpdateChecker
    {
        /// <summary>The newer version the feed offers, or null when this one is up to date.</summary>
        Task<UpdateInfo> CheckAsync();
    }

    public class UpdateChecker : IUpdateChecker
    {
        private const string FeedPath = "update/feed.xml";
        private readonly IWebClientProvider _webClientProvider;
        private readonly IUpdateInfoBuilder _updateInfoBuilder;
        private readonly IUpdateNeededChecker _updateNeededChecker;

        public UpdateChecker(IWebClientProvider webClientProvider, IUpdateInfoBuilder updateInfoBuilder, IUpdateNeededChecker updateNeededChecker)
        {
            _webClientProvider = webClientProvider;
            _updateInfoBuilder = updateInfoBuilder;
            _updateNeededChecker = updateNeededChecker;
        }

        public async Task<UpdateInfo> CheckAsync()
        {
            var feed = await _webClientProvider.GetStringAsync(FeedPath).ConfigureAwait(false);
            var updateInfo = _updateInfoBuilder.Build(feed);
            // An equal or older feed version gives null, so a non-null result always means a
            // strictly newer version.
            return _updateNeededChecker.IsUpdateNeeded(updateInfo) ? updateInfo : null;
        }
    }
}
