using System;
using System.Threading.Tasks;
using Mediadl.Analytics.Models;
using Mediadl.Analytics.Providers;
using Mediadl.Framework;
using Mediadl.Logic.InApps.Checkers;
using Mediadl.Logic.InApps.Models;

namespace Mediadl.Logic.InApps
{
    /// <summary>
    /// The one place that decides whether the program is licensed: only a licence that the
    /// licence server confirmed, and whose end date has not passed, counts.
    /// </summary>
    public interface ILicensingService : ILicenseStatusProvider
    {
        // GetIsLicensed() comes from ILicenseStatusProvider.
        event EventHandler<LicenseStatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// The last confirmed licence, expired or not; null when there is none.
        /// </summary>
        LicenseInfo GetLicenseInfo();

        /// <summary>
        /// Value: whether the server confirmed the key. Faulted when the check failed.
        /// </summary>
        Task<TryResult<bool>> CheckSubscriptionLicenseKeyAsync(string licenseKey);
    }

    public class LicensingService : ILicensingService
    {
        private readonly IInAppProductLicenseChecker _inAppProductLicenseChecker;
        private readonly IProductsLocalCache _productsLocalCache;
        private readonly IClock _clock;

        public event EventHandler<LicenseStatusChangedEventArgs> StatusChanged;

        public LicensingService(IInAppProductLicenseChecker inAppProductLicenseChecker, IProductsLocalCache productsLocalCache, IClock clock)
        {
            _inAppProductLicenseChecker = inAppProductLicenseChecker;
            _productsLocalCache = productsLocalCache;
            _clock = clock;
        }

        public bool GetIsLicensed() => IsCurrent(GetLicenseInfo());

        public LicenseInfo GetLicenseInfo() => _productsLocalCache.Get();

        public async Task<TryResult<bool>> CheckSubscriptionLicenseKeyAsync(string licenseKey)
        {
            try
            {
                var wasLicensed = GetIsLicensed();

                // ConfigureAwait(false): the licence page waits on the result from the UI thread.
                var licenseInfo = await _inAppProductLicenseChecker.CheckAsync(licenseKey).ConfigureAwait(false);

                var isConfirmed = IsCurrent(licenseInfo);
                var isLicensed = GetIsLicensed();

                if (isConfirmed || isLicensed != wasLicensed)
                {
                    StatusChanged?.Invoke(this, new LicenseStatusChangedEventArgs(isLicensed));
                }

                return TryResult<bool>.Success(isConfirmed);
            }
            catch (Exception ex)
            {
                return TryResult<bool>.Fail(ex);
            }
        }

        // Dates only, as the settings page compares them: a licence ending today still counts.
        private bool IsCurrent(LicenseInfo licenseInfo) =>
            licenseInfo != null && licenseInfo.LicenseUntilDate.Date >= _clock.UtcNow.Date;
    }
}
