/*
 * Central store facade that loads installed product packs and product licenses, purchases products
 * by id, and tracks subscription state, fetching subscription details and the lifetime purchase
 * price on demand; installed products and licenses are exposed as properties, and licenses can
 * also be removed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Subscription.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IInAppStore
    {
        IEnumerable<IProductLicense> ProductLicenses { get; set; }
        List<IProductPackLoadResult> InstalledProducts { get; }

        Task LoadInstalledProducts();

        Task Purchase(string productId);

        bool IsSubscriptionActive();
        Task CheckSubscriptionStatus();
        ISubscriptionInfo SubscriptionInfo { get; set; }

        Task<ISubscriptionInfo> GetSubscriptionSkuInfo();

        Task<ISubscriptionInfo> GetLifetimePurchasePrice();

        Task<IEnumerable<IProductLicense>> LoadProductLicenses();

        void RemoveProductLicenses();
    }
}
