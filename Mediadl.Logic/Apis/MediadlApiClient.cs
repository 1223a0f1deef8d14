/*
 * Gathers one instance of each service API behind a single client object. Every API except
 * LicenseApi has a parameterless constructor and is created by its property initializer.
 * LicenseApi needs the version and settings providers, so the constructor creates it. All
 * properties are get-only, so each client keeps the same instances for its whole lifetime.
 */
using Mediadl.Analytics.Providers;
using Mediadl.Settings;

namespace Mediadl.Apis
{
    /// <summary>
    /// The program's own services, reached through ICommonSettings.ServiceBaseAddress.
    /// </summary>
    public interface IMediadlApiClient
    {
        ICountryCodeApi CountryCodeApi { get; }

        IExperimentApi ExperimentApi { get; }

        IUpdateApi UpdateApi { get; }

        IDateTimeApi DateTimeApi { get; }

        IDecipherApi DecipherApi { get; }

        IMoneyApi MoneyApi { get; }

        ILicenseApi LicenseApi { get; }

        IJsExecuteApi JsExecuteApi { get; }

        IVideoCheckApi VideoCheckApi { get; }
    }

    public class MediadlApiClient : IMediadlApiClient
    {
        public MediadlApiClient(IAppVersionProvider appVersionProvider, IAppSettingsProvider appSettingsProvider)
        {
            // LicenseApi builds its own WebClientProvider from the settings provider.
            LicenseApi = new LicenseApi(appVersionProvider, appSettingsProvider);
        }

        public ICountryCodeApi CountryCodeApi { get; } = new CountryCodeApi();

        public IExperimentApi ExperimentApi { get; } = new ExperimentApi();

        public IUpdateApi UpdateApi { get; } = new UpdateApi();

        public IDateTimeApi DateTimeApi { get; } = new DateTimeApi();

        public IDecipherApi DecipherApi { get; } = new DecipherApi();

        public IMoneyApi MoneyApi { get; } = new MoneyApi();

        public ILicenseApi LicenseApi { get; }

        public IJsExecuteApi JsExecuteApi { get; } = new JsExecuteApi();

        public IVideoCheckApi VideoCheckApi { get; } = new VideoCheckApi();
    }
}
