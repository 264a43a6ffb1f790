/*
 * Builds a license for one product from the purchases the Google Play billing client currently
 * reports. Every unsuccessful path yields an inactive license carrying the requested product id: a
 * disconnected client, no purchases, no matching purchase, or any exception. Callers therefore
 * never get null or an exception.
 */
using Android.BillingClient.Api;
using PhototasticAndroid.Environment;
using System;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.Environment;
using Purchase = Android.BillingClient.Api.Purchase;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppSubscription;

namespace PhototasticAndroid.InAppSubscription
{
    public class StoreSubscriptionLicenseService : IStoreSubscriptionLicenseService
    {
        private readonly BillingHelper _billingHelper;

        public StoreSubscriptionLicenseService(BillingHelper billingHelper)
        {
            _billingHelper = billingHelper;
        }

        public async Task<IProductLicense> GetProductLicense(string productId)
        {
            try
            {
                // A disconnected client is not queried at all, so an active subscription reads as
                // inactive until the helper connects.
                if (!_billingHelper.IsConnected)
                {
                    return new SubscriptionLicenseWrapper { IsActive = false, ProductId = productId };
                }

                QueryPurchasesParams purchasesParams = QueryPurchasesParams
                    .NewBuilder()
                    .SetProductType(BillingClient.SkuType.Inapp) //new subscriptions depracated property started using simple inapp
                    .Build();
                
                QueryPurchasesResult purchasesResult = await _billingHelper.BillingClient.QueryPurchasesAsync(purchasesParams);
                var purchases = purchasesResult.Purchases;
                if (purchases == null || purchases.Count <= 0)
                {
                    return new SubscriptionLicenseWrapper { IsActive = false, ProductId = productId };
                }
                // Only the first SKU of each purchase is compared, and only the Purchased state
                // counts. For example, a pending purchase of this product, or a purchase listing
                // it second, leaves the license inactive.
                Purchase purchase = purchases.FirstOrDefault(x => x.Skus.FirstOrDefault() == productId
                                                                  && x.PurchaseState == PurchaseState.Purchased);
                if (purchase == null)
                {
                    return new SubscriptionLicenseWrapper { IsActive = false, ProductId = productId };
                }
                // The returned id is taken from the matched purchase, which equals the requested
                // id because of the filter above.
                return new SubscriptionLicenseWrapper
                {
                    IsActive = true,
                    ProductId = purchase.Skus.FirstOrDefault()
                };
            }
            catch (Exception ex)
            {
                CommonAppEnvironment.Current.Analytics.LogPurchaseException(ex, "GetProductLicense");
                return new SubscriptionLicenseWrapper { IsActive = false, ProductId = productId };
            }
        }
    }
}
