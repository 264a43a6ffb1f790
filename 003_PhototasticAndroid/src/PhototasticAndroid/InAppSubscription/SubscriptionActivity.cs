/*
 * Shows the subscription offer screen. It fills in localized texts and a horizontal list of
 * feature highlights, then asks the view model whether a free trial exists to choose the button
 * label and the price line. The subscribe button starts a purchase through the app environment's
 * in-app store. The screen closes itself as soon as the purchase helper reports an active
 * subscription.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Environment;
using System.Threading.Tasks;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Extensions;
using Application = Android.App.Application;
using View = Android.Views.View;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.InAppStore;
using Phototastic.Common.Resources;

namespace PhototasticAndroid.InAppSubscription
{
    [Activity(Label = "SubscriptionActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SubscriptionActivity : PhototasticActivity
    {
        private SubscriptionViewModel _subscriptionViewModel;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Everything below, including SetContentView, waits for this initialization to
            // complete.
            await InitAppEnvironment();

            _subscriptionViewModel = new SubscriptionViewModel();

            SetContentView(Resource.Layout.activity_subscription);

            // Reacts to any property change of the purchase helper, not one named property, and
            // finishes the screen whenever the subscription is active at that moment.
            Environment.PurchaseHelper.PropertyChanged += (sender, args) =>
            {
                if (Environment.PurchaseHelper.IsSubscriptionActive)
                {
                    Finish();
                }
            };

            var closeButton = FindViewById<LinearLayout>(Resource.Id.CloseButton);
            // The button is disabled right after navigating back, so repeated taps cannot trigger
            // GoBack more than once.
            closeButton.Click += (s, e) =>
            {
                Environment.NavigationService.GoBack();
                closeButton.Enabled = false;
            };

            var subscribeButton = FindViewById<Button>(Resource.Id.ButtonSubscribe);
            subscribeButton.SetAnimatedClickHandler(async () => { await PurchaseSubscription(); });

            TextView upgradeTextView = FindViewById<TextView>(Resource.Id.UpgradeTextView);
            TextView upgradeInfoTextView = FindViewById<TextView>(Resource.Id.UpgradeInfoTextView);
            TextView accessFeatureTextView = FindViewById<TextView>(Resource.Id.AccessFeatureTextView);
            TextView trialInfoWithPriceTextView = FindViewById<TextView>(Resource.Id.TrialInfoWithPriceTextView);
            TextView trialInfoTextView = FindViewById<TextView>(Resource.Id.TrialInfoTextView);

            upgradeTextView.Text = Resources.GetLocalizedString(Resource.String.SubscriptionImproveTitle);
            upgradeInfoTextView.Text = Resources.GetLocalizedString(Resource.String.SubscriptionImproveInfo);
            accessFeatureTextView.Text = Resources.GetLocalizedString(Resource.String.SubscriptionAccessFeatureText);
            trialInfoTextView.Text = Resources.GetLocalizedString(Resource.String.SubscriptionTrialInfo); ;

            // Must run after the view model is created, since the adapter is built from its
            // feature list.
            SetSubscriptionUpgradeRecyclerView();

            // HasTrialPeriod also fills Price, so Price is read only after this await. If the SKU
            // info is missing, no trial is assumed and Price stays null, which String.Format
            // renders as empty text.
            if (await _subscriptionViewModel.HasTrialPeriod())
            {
                subscribeButton.Text = Resources.GetLocalizedString(Resource.String.TextTryFreeTrial);
                trialInfoWithPriceTextView.Text = String.Format(Resources.GetLocalizedString(Resource.String.SubscriptionTrialInfoWithPrice), _subscriptionViewModel.Price);
            }
            else
            {
                subscribeButton.Text = Resources.GetLocalizedString(Resource.String.TextPurchaseAvatar);
                trialInfoWithPriceTextView.Text = String.Format(Resources.GetLocalizedString(Resource.String.PaymentWithoutTrialText), _subscriptionViewModel.Price);
            }
        }

        private void SetSubscriptionUpgradeRecyclerView()
        {
            RecyclerView upgradeRecyclerView = FindViewById<RecyclerView>(Resource.Id.UpgradesRecyclerView);
            //init recyclerview
            upgradeRecyclerView.SetLayoutManager(new LinearLayoutManager(Application.Context, LinearLayoutManager.Horizontal, false));
            SubscriptionItemAdapter subscriptionItemAdapter = new SubscriptionItemAdapter(_subscriptionViewModel.SubscriptionUpgrades);

            upgradeRecyclerView.SetAdapter(subscriptionItemAdapter);
        }

        public async Task PurchaseSubscription()
        {
            try
            {
                // The network check comes first, so an offline user gets the no-internet message
                // instead of a billing error. Any other failure is logged as a purchase exception
                // and shown as a generic purchase problem.
                await Environment.NetworkAvailabilityChecker.CheckNetworkAvailabilityAsync();
                await Environment.InAppStore.Purchase(PurchaseConstants.AndroidSubscriptionStoreId);
            }
            catch (NetworkNotAvailableException)
            {
                await Environment.UserMessageService.ShowNoInternetAvailableMessage();
            }
            catch (Exception ex)
            {
                Environment.Analytics.LogPurchaseException(ex, "PurchaseSubscription");
                await Environment.UserMessageService.ShowInfoMessage(AppResources.ProblemWithPurchase);
            }
        }
    }
}
