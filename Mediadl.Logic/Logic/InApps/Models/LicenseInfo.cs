using System;

namespace Mediadl.Logic.InApps.Models
{
    /// <summary>
    /// A licence the licence server confirmed: its key, its end date (UTC) and the subscription's
    /// links.
    /// </summary>
    public class LicenseInfo
    {
        public LicenseInfo(string licenseKey, DateTime licenseUntilDate, SubscriptionInfo subscriptionInfo)
        {
            LicenseKey = licenseKey;
            LicenseUntilDate = licenseUntilDate;
            SubscriptionInfo = subscriptionInfo;
        }

        public string LicenseKey { get; }

        public DateTime LicenseUntilDate { get; }

        public SubscriptionInfo SubscriptionInfo { get; }
    }
}
