/*
 * Immutable pairing of a plan type with its decimal price, created by the price service from the
 * billing service's answer.
 */
using Mediadl.InApps.Paddle.Models.Enums;

namespace Mediadl.InApps.Paddle.Models
{
    /// <summary>
    /// The price of one plan.
    /// </summary>
    public class SubscriptionPrice
    {
        public SubscriptionPrice(SubscriptionType productType, decimal price)
        {
            ProductType = productType;
            Price = price;
        }

        public SubscriptionType ProductType { get; }

        public decimal Price { get; }
    }
}
