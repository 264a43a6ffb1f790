/*
 * Supplies the Android subscription store id, read from a shared constant, through the
 * ISubscriptionStoreId interface.
 */
using Phototastic.Common.Constants;
using Galdaria.Common.Portable.InAppSubscription;

namespace PhototasticAndroid.InAppSubscription
{
    public class SubscriptionStoreId : ISubscriptionStoreId
    {
        public string SubscriptionId { get => InAppPurchaseConstants.AndroidSubscriptionStoreId; }
    }
}
