using System.Security.Cryptography;
using System.Text;
using Mediadl.Growth.Hypotheses.Abstract;
using Mediadl.Identification;

namespace Mediadl.Growth
{
    public interface IGrowthProvider
    {
        HypothesisCheckResult GetCheckResult(string hypothesisId);
    }

    /// <summary>
    /// Splits users half and half for each test, from a hash of the client id and the test id: a
    /// user stays in the same group, and the tests split independently of each other.
    /// </summary>
    public class GrowthProvider : IGrowthProvider
    {
        private readonly IClientIdProvider _clientIdProvider;

        public GrowthProvider(IClientIdProvider clientIdProvider)
        {
            _clientIdProvider = clientIdProvider;
        }

        public HypothesisCheckResult GetCheckResult(string hypothesisId)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes($"{_clientIdProvider.GetClientId()}|{hypothesisId}"));

            return new HypothesisCheckResult(hash[0] % 2 == 0);
        }
    }
}
