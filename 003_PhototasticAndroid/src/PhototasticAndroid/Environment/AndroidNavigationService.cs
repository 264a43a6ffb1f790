/*
 * Maps each page type of the shared code to an Android screen. Most types start an activity
 * through Start; the subscription types first record the origin and log an analytics event; the
 * sharing and rating types open dialogs whose tasks are discarded, so NavigateTo returns before
 * they close. Start uses the activity on top when there is one, else the application context in a
 * new task. The argument o is read only for the subscription and sharing pages.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Phototastic.Common.Environment;
using PhototasticAndroid.InAppSubscription;
using PhototasticAndroid.Screens.CollageCreation;
using PhototasticAndroid.Screens.CollageCreation.Dialogs;
using PhototasticAndroid.Screens.CollageSelection;
using PhototasticAndroid.Screens.CollageVariationSelection;
using PhototasticAndroid.Screens.Start;
using PhototasticAndroid.Screens.Start.Store;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Environment
{
    /// <summary>
    /// Shows the page the shared code navigates to: starts its activity from the activity on top, or opens its dialog.
    /// The screens read what they need from the environment's AppState (current collage, selected template).
    /// </summary>
    public class AndroidNavigationService : IPhototasticNavigationService
    {
        public void NavigateTo(NavigationPageType t, object o = null)
        {
            switch (t)
            {
                case NavigationPageType.CollageTemplateSelector:
                    Start(typeof(CollageSelectionActivity));
                    break;
                case NavigationPageType.CollageVariationSelection:
                    Start(typeof(CollageVariationSelectionActivity));
                    break;
                case NavigationPageType.DesignCategoryTemplates:
                    Start(typeof(DesignsActivity));
                    break;
                case NavigationPageType.CollageCreation:
                // All of these editor page types open the same editor activity.
                case NavigationPageType.CollageCreationPage:
                case NavigationPageType.CollageDesigner:
                case NavigationPageType.Collage:
                case NavigationPageType.FreeModeCollageController:
                case NavigationPageType.CollageCreationTileContainerPage:
                    Start(typeof(CollageCreationActivity));
                    break;
                case NavigationPageType.SubscriptionPage:
                case NavigationPageType.SubscriptionPurchase:
                case NavigationPageType.PurchaseProductPage:
                case NavigationPageType.PurchasePremium:
                case NavigationPageType.PurchaseAssets:
                case NavigationPageType.COLLAGE_SUBSCRIPTION:
                    // An o that is null or not PurchaseProductPageArguments becomes null here,
                    // which ShowSubscriptionPage treats as origin Unknown.
                    ShowSubscriptionPage(o as PurchaseProductPageArguments);
                    break;
                case NavigationPageType.CollageSharingPage:
                    // The cast throws when o is not a CollageController.
                    _ = DoneWithCollageCreationDialog.ShowCollageCreationDoneDialog((CollageController)o);
                    break;
                case NavigationPageType.RateAppDialog:
                    _ = AppRatingDialog.ShowRateAppDialog();
                    break;
                case NavigationPageType.MainPage:
                    // ClearTop with SingleTop returns to an existing Start activity, finishing the
                    // activities above it, instead of stacking a new one.
                    Start(typeof(StartActivity), ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    // back on the Start screen after a finished collage: the moment to ask for a rating (if the prompt service allows)
                    new Handler(Looper.MainLooper).Post(() => NavigateTo(NavigationPageType.RateAppDialog));
                    break;
                default:
                    // Page types with no case here are only logged; nothing is shown.
                    Dbg.BreakAndLog($"{nameof(AndroidNavigationService)}: no page for {t}");
                    break;
            }
        }

        /// <summary>Leaves the page on top.</summary>
        public void GoBack()
        {
            // Finishes whichever activity is on top; with none on top, nothing happens.
            AppEnvironment.Activity?.Finish();
        }

        private static void ShowSubscriptionPage(PurchaseProductPageArguments arguments)
        {
            var environment = AppEnvironment.Current;
            var origin = arguments?.Origin ?? PurchaseProductOriginPage.Unknown;
            // The origin is stored on the environment before the subscription activity is started.
            environment.SourcePage = origin;
            environment.Analytics.LogSubscriptionDialogOpen(environment.PurchaseHelper.IsSubscriptionActive, origin,
                environment.ApplicationServices.GetCountryName(), "Monthly");
            Start(typeof(SubscriptionActivity));
        }

        private static void Start(Type activityType, ActivityFlags flags = 0)
        {
            var context = AppEnvironment.Context;
            var intent = new Intent(context, activityType);
            // Starting an activity from a non-activity context, such as the application context
            // when no activity is on top, requires NewTask, or Android throws.
            if (!(context is Activity))
                flags |= ActivityFlags.NewTask;
            // With no flags the intent is left unchanged.
            if (flags != 0)
                intent.AddFlags(flags);
            context.StartActivity(intent);
        }
    }
}
