using System;
using System.Net.Http;
using System.Threading.Tasks;
using Mediadl.Settings;

namespace Mediadl.Logic.Network
{
    /// <summary>HTTP access to the program's outside services, all under ICommonSettings.ServiceBaseAddress.</summary>
    public interface IWebClientProvider
    {
        /// <summary>The address of <paramref name="path"/> (relative, no leading slash) under the service base address.</summary>
        Uri GetServiceUri(string path);

        Task<string> GetStringAsync(string path);

        /// <summary>Throws HttpRequestException when the service does not answer with success.</summary>
        Task PostAsync(string path, HttpContent content);
    }

    public class WebClientProvider : IWebClientProvider
    {
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly IAppSettingsProvider _appSettingsProvider;

        public WebClientProvider(IAppSettingsProvider appSettingsProvider)
        {
            _appSettingsProvider = appSettingsProvider;
        }

        public Uri GetServiceUri(string path)
        {
            var baseAddress = _appSettingsProvider.AppSettings.Common.ServiceBaseAddress;
            // Without a trailing slash the last segment of the base address would be replaced.
            return new Uri(new Uri(baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/"), path);
        }

        public Task<string> GetStringAsync(string path) => HttpClient.GetStringAsync(GetServiceUri(path));

        public async Task PostAsync(string path, HttpContent content)
        {
            using (var response = await HttpClient.PostAsync(GetServiceUri(path), content).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
