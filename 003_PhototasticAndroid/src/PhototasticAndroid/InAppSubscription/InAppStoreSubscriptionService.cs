/*
 * Tracks whether the subscription is active by keeping the last known license in the app's
 * key-value store under one fixed key. Fresh licenses arrive either from the billing helper's
 * SubscriptionLicenseChanged event or from CheckSubscriptionStatus querying the store. Both go
 * through Backup, which logs an expiry when the cached license flips from active to inactive and
 * then overwrites it. IsSubscriptionActive and Purchase read only that cached entry, so their
 * answer is only as fresh as the last backup. An unreadable entry is deleted and treated as
 * inactive.
 */
using PhototasticAndroid.Environment;
using System;
using System.Threading.Tasks;
using Android.App;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppSubscription;
using Galdaria.Common.Portable.Storage.Interfaces;
using Galdaria.Common.Portable.Subscription.Interfaces;

namespace PhototasticAndroid.InAppSubscription
{
    public class InAppStoreSubscriptionService : IInAppStoreSubscriptionService
    {
        private readonly BillingHelper _subscriptionBillingHelper;

        private static AppEnvironment Environment => AppEnvironment.Current;
        private static IKeyValueStore Store => Environment.ProtoStore;

        public string SubscriptionStoreKey => "SubscriptionStoreKey";

        public InAppStoreSubscriptionService(BillingHelper billingHelper)
        {
            _subscriptionBillingHelper = billingHelper;
            // Each instance attaches its own Backup handler. The removal beforehand only detaches
            // a handler from this same instance, not handlers from other instances that share the
            // helper.
            _subscriptionBillingHelper.SubscriptionLicenseChanged -= Backup;
            _subscriptionBillingHelper.SubscriptionLicenseChanged += Backup;
        }
        
        public async Task Purchase(string productId)
        {
            try
            {
                // An already subscribed user is not sent to checkout. Failures while launching are
                // shown to the user and logged.
                if (!IsSubscriptionActive())
                {
                    _subscriptionBillingHelper?.LaunchBillingFlow();
                }
            }
            catch (Exception ex)
            {
                await Environment.UserMessageService.ShowAndLogException(ex, "Sorry, but an error occurred :(");
            }
        }
        
        public bool IsSubscriptionActive()
        {
            try
            {
                // No entry gives false. An entry that cannot be restored is deleted in the catch
                // below, so the next call also gives false instead of failing again.
                if (Store.ContainsKey(SubscriptionStoreKey))
                {
                    var subscriptionLicense = Store.Restore<SubscriptionLicenseWrapper>(SubscriptionStoreKey);
                    return subscriptionLicense.IsActive;
                }
            }
            catch (Exception e)
            {
                RemoveSubscriptionLicenseStoreKey();
            }

            return false;
        }

        public async Task<bool> CheckSubscriptionStatus()
        {
            try
            {
                // Without a network this throws NetworkNotAvailableException, which is swallowed
                // below. The cached entry is then left as it was, and false is returned even for a
                // subscribed user.
                await Environment.NetworkAvailabilityChecker.CheckNetworkAvailabilityAsync();
                var service = new StoreSubscriptionLicenseService(_subscriptionBillingHelper);
                var licence = await service.GetProductLicense(PurchaseConstants.AndroidSubscriptionStoreId);

                Backup(licence);

                return licence.IsActive;
            }
            catch (NetworkNotAvailableException)
            {
            }
            catch (Exception ex)
            {
                ex.BreakAndLog("CheckSubscriptionStatus");
            }

            return false;
        }

        public async Task<ISubscriptionInfo> GetSubscriptionInfo()
        {
            return _subscriptionBillingHelper?.SubscriptionInfo;
        }

        private void Backup(IProductLicense updatedLicense)
        {
            // The comparison has to run before the store is overwritten, since it reads the
            // previous license from the same key.
            CheckAndLogSubscriptionExpiredStatus(updatedLicense);
            Store.Backup(SubscriptionStoreKey, updatedLicense);
        }

        private void CheckAndLogSubscriptionExpiredStatus(IProductLicense updatedLicense)
        {
            try
            {
                if (Store.ContainsKey(SubscriptionStoreKey))
                {
                    var subscriptionLicense = Store.Restore<SubscriptionLicenseWrapper>(SubscriptionStoreKey);
                    var oldIsActive = subscriptionLicense.IsActive;
                    var updatedIsActive = updatedLicense.IsActive;

                    // For example, a cached active license followed by an inactive update logs one
                    // expiry. A cached inactive license followed by an active one, or no cached
                    // entry at all, logs nothing.
                    bool isSubscriptionExpired = oldIsActive && !updatedIsActive;
                    if (isSubscriptionExpired)
                    {
                        LogSubscriptionExpiredStatus();
                    }
                }
            }
            catch (Exception e)
            {
                RemoveSubscriptionLicenseStoreKey();
                e.BreakAndLog("CheckAndLogSubscriptionExpiredStatus");
            }
        }

        private void RemoveSubscriptionLicenseStoreKey()
        {
            Store.RemoveKey(SubscriptionStoreKey);
        }

        private void LogSubscriptionExpiredStatus()
        {
            // The locale's display name, typically a language followed by its country in
            // parentheses, is sent as the country value. The plan label is always Monthly.
            string country = Application.Context.Resources.Configuration.Locale.DisplayName;
            Console.WriteLine("Country is {0}", country);

            Environment.Analytics.LogSubscriptionPurchaseStatus(false, country, "Monthly");
        }

        public class RunnableHelper
        {
            private readonly Action _action;

            public RunnableHelper(Action action)
            {
                _action = action;
            }

            public void Run()
            {
                _action?.Invoke();
            }
        }

        public async Task<ISubscriptionInfo> GetLifetimePurchasePrice()
        {
            return null;
        }
    }
}
