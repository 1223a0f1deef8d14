/*
 * Builds the checkout URL from the service base URI that WebClientProvider derives from the app
 * settings, escaping the product id as a path segment. A blank coupon is left out; any other
 * coupon is escaped into the query string.
 */
using System;
using Mediadl.Logic.Network;
using Mediadl.Settings;

namespace Mediadl.InApps.Paddle.Checkout
{
    public interface IPaddleCheckoutUrlBuilder
    {
        /// <summary>
        /// The billing service's checkout page for the product, with the coupon when there is one.
        /// </summary>
        string Build(string productId, string coupon);
    }

    public class PaddleCheckoutUrlBuilder : IPaddleCheckoutUrlBuilder
    {
        private readonly IAppSettingsProvider _appSettingsProvider;

        public PaddleCheckoutUrlBuilder(IAppSettingsProvider appSettingsProvider)
        {
            _appSettingsProvider = appSettingsProvider;
        }

        public string Build(string productId, string coupon)
        {
            var url = new WebClientProvider(_appSettingsProvider).GetServiceUri($"checkout/{Uri.EscapeDataString(productId)}").ToString();

            // Example: coupon "X&1" is appended as ?coupon=X%261; a null, empty or whitespace
            // coupon returns the bare URL.
            return string.IsNullOrWhiteSpace(coupon) ? url : $"{url}?coupon={Uri.EscapeDataString(coupon)}";
        }
    }
}
