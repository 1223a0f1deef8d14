/*
 * Fetches prices for the plans' product ids from the price API in a single call and maps them back
 * to plan types. Ids are made distinct before the request because several plans can share one
 * product id. Each plan whose id comes back gets its own SubscriptionPrice carrying that id's
 * price.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mediadl.InApps.Paddle.Models.Enums;
using Paddle.Apis;

namespace Mediadl.InApps.Paddle.SubscriptionPrice
{
    public interface ISubscriptionPriceService
    {
        /// <summary>
        /// The price of each plan (keyed to its product id) that the billing service knows.
        /// </summary>
        Task<IReadOnlyCollection<Models.SubscriptionPrice>> GetPricesAsync(IReadOnlyDictionary<SubscriptionType, string> productIds);
    }

    public class PaddleSubscriptionPriceService : ISubscriptionPriceService
    {
        private readonly IPriceApi _priceApi;

        public PaddleSubscriptionPriceService(IPriceApi priceApi)
        {
            _priceApi = priceApi;
        }

        public async Task<IReadOnlyCollection<Models.SubscriptionPrice>> GetPricesAsync(IReadOnlyDictionary<SubscriptionType, string> productIds)
        {
            var prices = await _priceApi.GetPricesAsync(productIds.Values.Distinct().ToArray()).ConfigureAwait(false);

            // Plans whose product id is missing from the answer are dropped rather than causing a
            // failure.
            return productIds.Where(p => prices.ContainsKey(p.Value))
                .Select(p => new Models.SubscriptionPrice(p.Key, prices[p.Value]))
                .ToArray();
        }
    }
}
