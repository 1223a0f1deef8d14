using System;
using System.Threading.Tasks;
using Mediadl.Analytics.Providers;
using Mediadl.Logic.Network;
using Mediadl.Settings;
using Newtonsoft.Json;

namespace Mediadl.Apis
{
    public interface ILicenseApi
    {
        /// <summary>
        /// Asks the licence server about a key. Throws when the server cannot be reached.
        /// </summary>
        Task<LicenseCheckResponse> CheckLicenseAsync(string licenseKey);
    }

    /// <summary>
    /// The licence server's answer; the dates and URLs are meaningful only when IsValid.
    /// </summary>
    public class LicenseCheckResponse
    {
        public bool IsValid { get; set; }

        public DateTime LicenseUntilDate { get; set; }

        public string CancelUrl { get; set; }

        public string UpdateUrl { get; set; }
    }

    public class LicenseApi : ILicenseApi
    {
        private readonly IAppVersionProvider _appVersionProvider;
        private readonly IWebClientProvider _webClientProvider;

        public LicenseApi(IAppVersionProvider appVersionProvider, IAppSettingsProvider appSettingsProvider)
        {
            _appVersionProvider = appVersionProvider;
            _webClientProvider = new WebClientProvider(appSettingsProvider);
        }

        public async Task<LicenseCheckResponse> CheckLicenseAsync(string licenseKey)
        {
            var path = $"license/check?key={Uri.EscapeDataString(licenseKey)}&version={_appVersionProvider.GetAppVersion()}";
            var json = await _webClientProvider.GetStringAsync(path).ConfigureAwait(false);

            return JsonConvert.DeserializeObject<LicenseCheckResponse>(json);
        }
    }
}
