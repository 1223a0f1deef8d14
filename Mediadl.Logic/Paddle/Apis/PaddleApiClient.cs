using System;
using System.Collections.Generic;
using System.Threading.Tasks;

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
        public IPriceApi PriceApi { get; } = new PriceApi();

        public IProductApi ProductApi { get; } = new ProductApi();
    }

    public class PriceApi : IPriceApi
    {
        // Next phase: ask the billing stand-in at ICommonSettings.ServiceBaseAddress.
        public Task<IReadOnlyDictionary<string, decimal>> GetPricesAsync(IReadOnlyCollection<string> productIds)
        {
            throw new NotImplementedException();
        }
    }

    public class ProductApi : IProductApi
    {
    }
}
