using System.Threading;
using System.Threading.Tasks;
using Mediadl.Logic.Executor;

namespace Mediadl.InApps.Paddle.Checkout
{
    public interface IPaddleCheckoutService
    {
        /// <summary>
        /// Starts the purchase of the product. The licence itself comes only from the licence
        /// server, once the key it issues is entered.
        /// </summary>
        Task CheckoutAsync(string productId, Models.SubscriptionPrice subscriptionPrice, CancellationToken cancellationToken, string coupon);
    }

    /// <summary>
    /// Opens the checkout page in the default browser.
    /// </summary>
    public class DefaultBrowserPaddleCheckoutService : IPaddleCheckoutService
    {
        private readonly IPaddleCheckoutUrlBuilder _paddleCheckoutUrlBuilder;
        private readonly IShellExecutor _shellExecutor;

        public DefaultBrowserPaddleCheckoutService(IPaddleCheckoutUrlBuilder paddleCheckoutUrlBuilder, IShellExecutor shellExecutor)
        {
            _paddleCheckoutUrlBuilder = paddleCheckoutUrlBuilder;
            _shellExecutor = shellExecutor;
        }

        public Task CheckoutAsync(string productId, Models.SubscriptionPrice subscriptionPrice, CancellationToken cancellationToken, string coupon)
        {
            cancellationToken.ThrowIfCancellationRequested();

            _shellExecutor.Execute(_paddleCheckoutUrlBuilder.Build(productId, coupon));

            return Task.CompletedTask;
        }
    }
}
