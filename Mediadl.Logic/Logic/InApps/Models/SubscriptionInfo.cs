namespace Mediadl.Logic.InApps.Models
{
    /// <summary>
    /// Links of the billing service for a subscription: cancel it, update its payment method.
    /// </summary>
    public class SubscriptionInfo
    {
        public SubscriptionInfo(string cancelUrl, string updateUrl)
        {
            CancelUrl = cancelUrl;
            UpdateUrl = updateUrl;
        }

        public string CancelUrl { get; }

        public string UpdateUrl { get; }
    }
}
