/*
 * Extends the premium check with subscription state and turns the result into the free-tier limits
 * used to lock tiles, assets and photo counts. Each getter reads the environment again, so
 * RaiseChanged must be called after a purchase for bound views to refresh.
 */
using System;
using System.Linq;
using Phototastic.Common.Constants;
using Galdaria.Common.Portable.InAppStore;

namespace Phototastic.Common.Environment
{
    public class PurchaseHelper : PremiumPurchasedHelper
    {
        public bool IsSubscriptionActive
        {
            get
            {
                try
                {
                    // A subscription is active when the store reports one or a lifetime license
                    // exists; an absent InAppStore counts as inactive.
                    return (Environment.InAppStore?.IsSubscriptionActive() ?? false) || IsLifetimeSubscriptionPurchased;
                }
                catch (Exception e)
                {
                    Environment.Analytics.LogHandledException(e, nameof(IsSubscriptionActive));
                    return false;
                }
            }
        }

        public bool IsLifetimeSubscriptionPurchased
        {
            get
            {
                try
                {
                    var license = Environment.InAppStore?.ProductLicenses;
                    // Only a license with the lifetime product id that is also active counts.
                    return license != null && license.Any(license1 => license1.ProductId == PurchaseConstants.LifetimeSubscriptionStoreId && license1.IsActive);
                }
                catch (Exception e)
                {
                    Environment.Analytics.LogHandledException(e, nameof(IsLifetimeSubscriptionPurchased));
                    return false;
                }
            }
        }

        public bool IsPremiumPurchasedOrSubscriptionActive => IsPremiumPurchased || IsSubscriptionActive;

        public bool ShouldShowLockForCollageWithNumTiles(int numTiles)
        {
            // The comparison is strict: a collage with exactly the free maximum of tiles stays
            // unlocked, and one more tile locks it.
            return !IsPremiumPurchasedOrSubscriptionActive && numTiles > GlobalConstants.MaxNumberOfSupportedImagesInFreeVersion;
        }

        public bool ShouldShowLockForAssets(int index)
        {
            return !IsPremiumPurchasedOrSubscriptionActive && index > GlobalConstants.MaxNumberOfSupportedAssetsInFreeVersion;
        }

        public int MaxAllowedImagesForUser=> IsPremiumPurchasedOrSubscriptionActive ? GlobalConstants.MaxNumberOfSupportedImages : GlobalConstants.MaxNumberOfSupportedImagesInFreeVersion; 

        /// <summary>
        /// Only these three properties are notified; MaxAllowedImagesForUser and
        /// IsLifetimeSubscriptionPurchased get no change event.
        /// </summary>
        public void RaiseChanged()
        {
            RaisePropertyChanged(() => IsPremiumPurchased);
            RaisePropertyChanged(() => IsSubscriptionActive);
            RaisePropertyChanged(() => IsPremiumPurchasedOrSubscriptionActive);
        }
    }
}
