using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mediadl.Logic.Network;
using Mediadl.Settings;
using Newtonsoft.Json;

namespace Paddle.Apis
{
    /// <summary>
    /// Client of the billing service (Paddle): plan prices.
    /// </summary>
    public interface IPaddleApiClient
    {
        IPriceApi PriceApi { get; }

        IProductApi ProductApi { get; }
    }

    public interface IPriceApi
    {
        /// <summary>
        /// Gross price of each product id the service knows; unknown ids are left out.
        /// </summary>
        Task<IReadOnlyDictionary<string, decimal>> GetPricesAsync(IReadOnlyCollection<string> productIds);
    }

    public interface IProductApi
    {
    }

    public class PaddleApiClient : IPaddleApiClient
    {
        public PaddleApiClient(IAppSettingsProvider appSettingsProvider)
        {
            PriceApi = new PriceApi(appSettingsProvider);
        }

        public IPriceApi PriceApi { get; }

        public IProductApi ProductApi { get; } = new ProductApi();
    }

    public class PriceApi : IPriceApi
    {
        private readonly IWebClientProvider _webClientProvider;

        public PriceApi(IAppSettingsProvider appSettingsProvider)
        {
            _webClientProvider = new WebClientProvider(appSettingsProvider);
        }

        public async Task<IReadOnlyDictionary<string, decimal>> GetPricesAsync(IReadOnlyCollection<string> productIds)
        {
            var query = string.Join("&", productIds.Select(id => "products=" + Uri.EscapeDataString(id)));
            var json = await _webClientProvider.GetStringAsync("prices?" + query).ConfigureAwait(false);

            return JsonConvert.DeserializeObject<Dictionary<string, decimal>>(json);
        }
    }

    public class ProductApi : IProductApi
    {
    }
}
