using System.Threading.Tasks;
using Mediadl.Logic.InApps.Models;

namespace Mediadl.Logic.InApps.Checkers
{
    public interface IInAppProductLicenseChecker
    {
        /// <summary>
        /// The licence the server confirms for the key, or null when it refuses the key. Throws
        /// when the check itself fails.
        /// </summary>
        Task<LicenseInfo> CheckAsync(string licenseKey);
    }

    /// <summary>
    /// The server always decides. A confirmed licence is kept in the local cache, so the licensed
    /// state outlives the session; a refused key removes the cached licence of that key.
    /// </summary>
    public class CachingInAppProductLicenseChecker : IInAppProductLicenseChecker
    {
        private readonly IInAppProductLicenseChecker _licenseChecker;
        private readonly IProductsLocalCache _productsLocalCache;

        public CachingInAppProductLicenseChecker(IInAppProductLicenseChecker licenseChecker, IProductsLocalCache productsLocalCache)
        {
            _licenseChecker = licenseChecker;
            _productsLocalCache = productsLocalCache;
        }

        public async Task<LicenseInfo> CheckAsync(string licenseKey)
        {
            var licenseInfo = await _licenseChecker.CheckAsync(licenseKey).ConfigureAwait(false);

            if (licenseInfo != null)
            {
                _productsLocalCache.Set(licenseInfo);
            }
            else if (_productsLocalCache.Get()?.LicenseKey == licenseKey)
            {
                _productsLocalCache.Clear();
            }

            return licenseInfo;
        }
    }
}
