/*
 * Wraps the Play Billing client for a single subscription product,
 * PurchaseConstants.AndroidSubscriptionStoreId. Construction starts a connection, and a successful
 * setup callback chains into loading the product details, then the purchase history, then the
 * shared store's subscription status check. Purchase updates come back through OnPurchasesUpdated,
 * which acknowledges completed purchases and raises SubscriptionLicenseChanged and the purchase
 * helper's change notice. LaunchBillingFlow depends on state that this setup chain fills in:
 * IsConnected and the loaded product details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.BillingClient.Api;
using Android.Content;
using Android.Runtime;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppSubscription;
using Galdaria.Common.Portable.Subscription.Implementation;
using EventType = Phototastic.Common.Environment.EventType;

namespace PhototasticAndroid.Environment
{
    public class BillingHelper : Java.Lang.Object, IPurchasesUpdatedListener, IBillingClientStateListener
    {
        /// <summary>
        /// Product ids sent to the details query; holds only the subscription id.
        /// </summary>
        private readonly List<string> _skuList = new List<string> { PurchaseConstants.AndroidSubscriptionStoreId};
        private BillingClient _billingClient;
        private IList<SkuDetails> _skuDetails;
        private SkuDetails _subscriptionProduct;
        private readonly Context _context;

        /// <summary>
        /// Set by LoadPurchaseHistory, and null until the history query succeeds.
        /// </summary>
        public SubscriptionInfo SubscriptionInfo;
        /// <summary>
        /// Assigned only after setup reports Ok, whereas _billingClient is set as soon as Init
        /// builds it.
        /// </summary>
        public BillingClient BillingClient;

        AppAnalytics Analytics => AppEnvironment.Current.Analytics;

        public event Action<IProductLicense> SubscriptionLicenseChanged;

        public bool IsConnected { get; set; }

        /// <summary>
        /// Constructor the Android runtime uses to create the managed peer of a Java object; with
        /// no context passed in, it falls back to the application context.
        /// </summary>
        public BillingHelper(IntPtr a, JniHandleOwnership b) : base(a, b)
        {
            _context = Application.Context;
            Init();
        }

        public BillingHelper(Context context)
        {
            _context = context;
            Init();
        }

        public void Init()
        {
            // Skips rebuilding when a ready client already exists, so calling Init again does not
            // open a second connection.
            if (IsBillingClientReady()) return;

            // SetListener(this) routes purchase updates to OnPurchasesUpdated;
            // EnablePendingPurchases lets pending purchases be delivered.
            _billingClient = BillingClient.NewBuilder(_context)
                .EnablePendingPurchases()
                .SetListener(this)
                .Build();

           
            // The outcome arrives later in OnBillingSetupFinished, not when this call returns.
            _billingClient.StartConnection(this);
        }

        private bool IsBillingClientReady() 
        {
            return _billingClient?.IsReady ?? false;
        }

        public void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases)
        {
            // An Ok result with a null purchase list is not treated as success: it falls through
            // to the failure log, giving "OnPurchasesUpdatedError Ok".
            if (billingResult.ResponseCode == BillingResponseCode.Ok && purchases != null)
            {
                foreach (Purchase purchase in purchases)
                {
                    HandlePurchase(purchase);
                }
            }
            else if (billingResult.ResponseCode == BillingResponseCode.UserCanceled)
            {
                return;
            }
            else
            {
                Analytics.LogFail(EventType.SubscriptionError, $"OnPurchasesUpdatedError {billingResult?.ResponseCode}");
            }
        }

        private void HandlePurchase(Purchase purchase)
        {
            // Only Purchased triggers acknowledgement and the license notification; pending and
            // unspecified purchases are ignored here.
            switch (purchase.PurchaseState)
            {
                case PurchaseState.Purchased:
                    AcknowledgePurchase(purchase.PurchaseToken);
                    SubscriptionLicenseChanged?.Invoke(new SubscriptionLicenseWrapper { IsActive = true, ProductId = PurchaseConstants.AndroidSubscriptionStoreId });
                    AppEnvironment.Current.PurchaseHelper.RaiseChanged();

                    // The device locale's display name and the fixed plan label "Monthly" go to
                    // analytics.
                    var locale = Application.Context.Resources.Configuration.Locale.DisplayName;
                    Analytics.LogSubscriptionPurchaseStatus(true, locale, "Monthly");
                    break;
                case PurchaseState.Pending:
                    break;
                case PurchaseState.UnspecifiedState:
                    break;
            }
        }

        /// <summary>
        /// async void, so HandlePurchase does not wait and the license event is raised before
        /// acknowledgement finishes; a non-Ok result is only logged.
        /// </summary>
        private async void AcknowledgePurchase(string purchaseToken)
        {
            var acknowledgePurchase = AcknowledgePurchaseParams.NewBuilder()
                .SetPurchaseToken(purchaseToken)
                .Build();

            var result = await _billingClient?.AcknowledgePurchaseAsync(acknowledgePurchase);

            if (result.ResponseCode != BillingResponseCode.Ok)
            {
                Analytics.LogFail(EventType.SubscriptionError, $"AcknowledgePurchaseError {result.ResponseCode}");
            }
        }

        public void OnBillingServiceDisconnected()
        {
            Console.WriteLine("BILLING | onBillingServiceDisconnected | DISCONNECTED");
        }

        public void OnBillingSetupFinished(BillingResult result)
        {
            // On Ok the connection state is published and the details and history chain begins;
            // any other code is logged with its debug message and nothing is loaded.
            if (result.ResponseCode == BillingResponseCode.Ok)
            {
                IsConnected = true;
                BillingClient = _billingClient;

                LoadSkuDetails();
            }
            else
            {
                Analytics.LogFail(EventType.SubscriptionError, $"OnBillingSetupFinishedError {result.ResponseCode} {result.DebugMessage}");
            }
        }

        private async void LoadSkuDetails()
        {
            var skuDetailsParams = SkuDetailsParams.NewBuilder()
                .SetSkusList(_skuList)
                .SetType(BillingClient.SkuType.Subs)
                .Build();

            var skuDetailsResponse = await _billingClient?.QuerySkuDetailsAsync(skuDetailsParams);

            // Details count as loaded only when the code is Ok and the list is non-null; otherwise
            // _skuDetails keeps its previous value and the history step is skipped.
            if (skuDetailsResponse?.Result.ResponseCode == BillingResponseCode.Ok && skuDetailsResponse.SkuDetails != null)
            {
                _skuDetails = skuDetailsResponse.SkuDetails;
                // Null when the store did not return the subscription id.
                _subscriptionProduct = _skuDetails.FirstOrDefault(x => x.Sku == PurchaseConstants.AndroidSubscriptionStoreId);

                await LoadPurchaseHistory();
            }
            else
            {
                Analytics.LogFail(EventType.SubscriptionError, $"QuerySkuDetailsAsyncError {skuDetailsResponse?.Result?.ResponseCode} {skuDetailsResponse?.Result?.DebugMessage}");
            }
        }

        private async Task LoadPurchaseHistory()
        {
            var result = await _billingClient?.QueryPurchaseHistoryAsync(BillingClient.SkuType.Subs);

            if (result.Result?.ResponseCode == BillingResponseCode.Ok)
            {
                var purchaseRecord = result.PurchaseHistoryRecords;

                PurchaseHistoryRecord freeTrialPurchaseRecord = null;

                if (purchaseRecord != null && purchaseRecord.Count() > 0)
                {
                    // Only the first product id of each history record is compared with the
                    // subscription id.
                    freeTrialPurchaseRecord = purchaseRecord.FirstOrDefault(x => x.Skus.FirstOrDefault() == PurchaseConstants.AndroidSubscriptionStoreId);
                }

                // HasTrialPeriod is true only when no history record for the subscription was
                // found; Price stays null when the details lacked the subscription.
                SubscriptionInfo = new SubscriptionInfo
                {
                    HasTrialPeriod = freeTrialPurchaseRecord == null,
                    Price = _subscriptionProduct?.Price,
                };

                // We have to run this manually since on Android we do not get notified on subscription status change
                await Phototastic.Common.Environment.CommonAppEnvironment.Current.InAppStore.CheckSubscriptionStatus();

            }
            else
            {
                Analytics.LogFail(EventType.SubscriptionError, $"{nameof(LoadPurchaseHistory)}Error {result.Result?.ResponseCode}");
            }
        }

        public void LaunchBillingFlow()
        {
            // Returns silently until setup has succeeded.
            if (!IsConnected)
                return;

            // Requires at least one loaded product; the flow is launched for _subscriptionProduct,
            // with the context cast to Activity through as.
            if (_skuDetails?.Count > 0)
            {
                var flowParamsBuilder = BillingFlowParams.NewBuilder()
                    .SetSkuDetails(_subscriptionProduct);

                _billingClient?.LaunchBillingFlow(_context as Activity, flowParamsBuilder.Build());
            }
            else
            {
                Analytics.LogFail(EventType.SubscriptionError, $"{nameof(LaunchBillingFlow)}Error _skuDetailsValid: {_skuDetails != null}");
            }
        }
    }
}
