/*
 * Reports raffle popup views and click attempts to the client tracker under the "Raffle" category,
 * and starts the raffle page, an address under the service base, through the process runner.
 */
using System.Diagnostics;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Network;
using Mediadl.OperatingSystem.Process;

namespace Mediadl.Logic.Raffle
{
    public interface IRaffleProvider
    {
        void RaffleTrayPopupShown();

        void OpenRaffleUrl();
    }

    /// <summary>Tracks the raffle popup and opens the raffle page in the default browser.</summary>
    public class RaffleProvider : IRaffleProvider
    {
        private const string Category = "Raffle";
        private readonly IClientTracker _clientTracker;
        private readonly IProcessRunner _processRunner;
        private readonly IWebClientProvider _webClientProvider;

        public RaffleProvider(IClientTracker clientTracker, IProcessRunner processRunner, IWebClientProvider webClientProvider)
        {
            _clientTracker = clientTracker;
            _processRunner = processRunner;
            _webClientProvider = webClientProvider;
        }

        public void RaffleTrayPopupShown() => _clientTracker.TrackUsage(Category, "PopupShown");

        public void OpenRaffleUrl()
        {
            _clientTracker.TrackUsage(Category, "TryClick");
            // The click is tracked before the start, so it is counted even when starting the page
            // throws.
            _processRunner.Start(new ProcessStartInfo(_webClientProvider.GetServiceUri("raffle").ToString()));
        }
    }
}
