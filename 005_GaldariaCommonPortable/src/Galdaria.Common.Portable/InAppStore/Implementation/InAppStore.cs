/*
 * Fronts in-app purchasing by caching results from three injected services: the license manager,
 * the installed pack loader and the subscription service. Licenses and subscription info are
 * fetched once and kept while non-null, and RemoveProductLicenses forces the next license load to
 * refetch. The lifetime price is refetched while its Price is empty. IsInstalled answers only from
 * packs added by LoadInstalledProducts, so that call has to happen first. CheckSubscriptionStatus
 * loads pricing only when no subscription is active.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using System.Linq;
using Galdaria.Common.Portable.InAppSubscription;
using Galdaria.Common.Portable.Subscription.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class InAppStore : IInAppStore
    {
        public IEnumerable<IProductLicense> ProductLicenses { get; set; }

        public List<IProductPackLoadResult> InstalledProducts { get; } = new List<IProductPackLoadResult>();

        private readonly IInAppStoreSubscriptionService _inAppStoreSubscriptionService;
        private readonly IInstalledProductPacksLoader _installedProductPacksLoader;
        private readonly ILicenseManagerService _licenseManagerService;

        /// <summary>
        /// Cached lifetime purchase info; null or an empty Price both count as not loaded.
        /// </summary>
        private ISubscriptionInfo _lifetimePurchasePrice { get; set; }

        public InAppStore(
            ILicenseManagerService licenseManagerService,
            IInAppStoreSubscriptionService inAppStoreSubscriptionService,
            IInstalledProductPacksLoader installedProductPacksLoader
        )
        {
            _licenseManagerService = licenseManagerService;
            _inAppStoreSubscriptionService = inAppStoreSubscriptionService;
            _installedProductPacksLoader = installedProductPacksLoader;
        }

        public async Task<IEnumerable<IProductLicense>> LoadProductLicenses()
        {
            // Null means not loaded yet; an empty collection from the service is cached and not
            // refetched.
            if(ProductLicenses == null)
            {
                ProductLicenses = await _licenseManagerService.LoadProductLicenses();
            }
            return ProductLicenses;
        }

        public void RemoveProductLicenses()
        {
            // Resetting to null makes the next LoadProductLicenses call go back to the license
            // manager.
            ProductLicenses = null;
        }

        public async Task LoadInstalledProducts()
        {
            // Appends without clearing, so a second call adds every pack again; IsInstalled still
            // gives the same answers because it uses Any.
            InstalledProducts.AddRange(await _installedProductPacksLoader.LoadProducts());
        }

        public bool IsInstalled(string productId)
        {            
            // A pack whose load failed stays in the list but is reported as not installed.
            return InstalledProducts.Any(p => p.ProductId == productId && p.LoadedSuccessfully);            
        }

        public async Task Purchase(string productId)
        {
            await _inAppStoreSubscriptionService.Purchase(productId);
        }

        // non SKU methods

        public async Task CheckSubscriptionStatus()
        {
            var isSubscriptionActive = await _inAppStoreSubscriptionService.CheckSubscriptionStatus();

            // Pricing is fetched only without an active subscription, in sequence: subscription
            // SKU info first, then lifetime price.
            if (!isSubscriptionActive)
            {
                await GetSubscriptionSkuInfo();
                await GetLifetimePurchasePrice();
            }
        }

        public ISubscriptionInfo SubscriptionInfo { get; set; }

        /// <summary>
        /// Gets a subscription SKU information from the store, parses it, and saves it on service
        /// </summary>
        public async Task<ISubscriptionInfo> GetSubscriptionSkuInfo()
        {
            // A null result from the service leaves the cache empty, so the next call asks again.
            if(SubscriptionInfo == null)
            {
                SubscriptionInfo = await _inAppStoreSubscriptionService.GetSubscriptionInfo();
            }
            return SubscriptionInfo;
        }

        public bool IsSubscriptionActive()
        {
            // Passed straight through to the service with no caching.
            return _inAppStoreSubscriptionService.IsSubscriptionActive();
        }



        /// <summary>
        /// Gets the price of the app.
        /// </summary>
        public async Task<ISubscriptionInfo> GetLifetimePurchasePrice()
        {
            // Refetches when nothing is cached or the cached Price is null or empty, so a result
            // without a price is retried on every call.
            if(string.IsNullOrEmpty(_lifetimePurchasePrice?.Price))
            {
                _lifetimePurchasePrice = await _inAppStoreSubscriptionService.GetLifetimePurchasePrice();
            }
            return _lifetimePurchasePrice;
        }
    }
}
