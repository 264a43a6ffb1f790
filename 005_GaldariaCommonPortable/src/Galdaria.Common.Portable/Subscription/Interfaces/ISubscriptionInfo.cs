/*
 * Describes a subscription's price text, its base price, whether it is on sale, and whether it has
 * a trial period.
 */
namespace Galdaria.Common.Portable.Subscription.Interfaces
{
    public interface ISubscriptionInfo
    {
        string Price { get; set; }
        string BasePrice { get; set; }
        /// <summary>
        /// Read-only, unlike the other three members.
        /// </summary>
        bool IsOnSale { get; }
        bool HasTrialPeriod { get; set; }
    }
}
