namespace Galdaria.Common.Portable.InAppStore
{
    /// <summary>Store product ids of the premium offers.</summary>
    public static class PurchaseConstants
    {
        /// <summary>The monthly premium subscription in Google Play.</summary>
        public const string AndroidSubscriptionStoreId = "phototastic_premium_monthly";

        /// <summary>The one-off premium purchase; a licence with this product id unlocks like a subscription.</summary>
        public const string LifetimeSubscriptionStoreId = "phototastic_premium_lifetime";
    }
}
