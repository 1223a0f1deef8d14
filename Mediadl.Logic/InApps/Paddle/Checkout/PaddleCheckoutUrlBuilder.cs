using System;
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
            var baseAddress = new Uri(_appSettingsProvider.AppSettings.Common.ServiceBaseAddress);
            var url = new Uri(baseAddress, $"checkout/{Uri.EscapeDataString(productId)}").ToString();

            return string.IsNullOrWhiteSpace(coupon) ? url : $"{url}?coupon={Uri.EscapeDataString(coupon)}";
        }
    }
}
