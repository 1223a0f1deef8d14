using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mediadl.InApps.Paddle.Models.Enums;

namespace Mediadl.InApps.Paddle.SubscriptionPrice
{
    public interface ISubscriptionPriceProvider
    {
        /// <summary>
        /// The billing service's product id of each plan that can be bought.
        /// </summary>
        IReadOnlyDictionary<SubscriptionType, string> ProductIds { get; }

        /// <summary>
        /// Prices of the requested plans that the billing service knows.
        /// </summary>
        Task<IReadOnlyCollection<Models.SubscriptionPrice>> GetSubscriptionPriceAsync(IReadOnlyCollection<SubscriptionType> subscriptionTypes);
    }

    /// <summary>
    /// Asks the price service once per plan and keeps the answers for the session.
    /// </summary>
    public class SubscriptionPriceProvider : ISubscriptionPriceProvider
    {
        private readonly ISubscriptionPriceService _subscriptionPriceService;
        private readonly ConcurrentDictionary<SubscriptionType, Models.SubscriptionPrice> _prices = new ConcurrentDictionary<SubscriptionType, Models.SubscriptionPrice>();

        public SubscriptionPriceProvider(ISubscriptionPriceService subscriptionPriceService)
        {
            _subscriptionPriceService = subscriptionPriceService;
        }

        // The discounted month is the monthly product bought with a coupon.
        public IReadOnlyDictionary<SubscriptionType, string> ProductIds { get; } = new Dictionary<SubscriptionType, string>
        {
            [SubscriptionType.OneMonth] = "mediadl-1-month",
            [SubscriptionType.ThreeMonths] = "mediadl-3-months",
            [SubscriptionType.Year] = "mediadl-12-months",
            [SubscriptionType.OneMonthDiscount] = "mediadl-1-month"
        };

        public async Task<IReadOnlyCollection<Models.SubscriptionPrice>> GetSubscriptionPriceAsync(IReadOnlyCollection<SubscriptionType> subscriptionTypes)
        {
            var missing = subscriptionTypes.Where(t => ProductIds.ContainsKey(t) && !_prices.ContainsKey(t))
                .ToDictionary(t => t, t => ProductIds[t]);

            if (missing.Count > 0)
            {
                foreach (var price in await _subscriptionPriceService.GetPricesAsync(missing).ConfigureAwait(false))
                {
                    _prices[price.ProductType] = price;
                }
            }

            return subscriptionTypes.Where(_prices.ContainsKey).Select(t => _prices[t]).ToArray();
        }
    }
}
