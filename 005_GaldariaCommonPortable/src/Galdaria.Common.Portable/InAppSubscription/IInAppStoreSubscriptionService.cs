/*
 * Store subscription service: exposes the subscription's store key, purchases products, checks
 * status synchronously or asynchronously, and fetches subscription and lifetime purchase price
 * information.
 */
using System.Threading.Tasks;
using Galdaria.Common.Portable.Subscription.Interfaces;

namespace Galdaria.Common.Portable.InAppSubscription
{
    public interface IInAppStoreSubscriptionService
    {
        string SubscriptionStoreKey { get; }

        Task Purchase(string productId);

        bool IsSubscriptionActive();

        Task<bool> CheckSubscriptionStatus();

        Task<ISubscriptionInfo> GetSubscriptionInfo();

        Task<ISubscriptionInfo> GetLifetimePurchasePrice();

    }
}
