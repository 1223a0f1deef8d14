namespace Mediadl.InApps.Paddle.Models.Enums
{
    /// <summary>
    /// A subscription plan; its name is the plan's name in tracked events.
    /// </summary>
    public enum SubscriptionType
    {
        OneMonth,

        ThreeMonths,

        Year,

        /// <summary>
        /// The monthly plan bought with the timed discount coupon.
        /// </summary>
        OneMonthDiscount
    }
}
