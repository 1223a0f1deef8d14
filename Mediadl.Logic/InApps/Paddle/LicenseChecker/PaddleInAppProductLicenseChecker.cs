using System.Threading.Tasks;
using Mediadl.Apis;
using Mediadl.Logic.InApps.Checkers;
using Mediadl.Logic.InApps.Models;

namespace Mediadl.InApps.Paddle.LicenseChecker
{
    /// <summary>
    /// Asks the licence server about a key; only a key it declares valid gives a licence.
    /// </summary>
    public class PaddleInAppProductLicenseChecker : IInAppProductLicenseChecker
    {
        private readonly ILicenseApi _licenseApi;

        public PaddleInAppProductLicenseChecker(ILicenseApi licenseApi)
        {
            _licenseApi = licenseApi;
        }

        public async Task<LicenseInfo> CheckAsync(string licenseKey)
        {
            var response = await _licenseApi.CheckLicenseAsync(licenseKey).ConfigureAwait(false);

            return response != null && response.IsValid
                ? new LicenseInfo(licenseKey, response.LicenseUntilDate, new SubscriptionInfo(response.CancelUrl, response.UpdateUrl))
                : null;
        }
    }
}
