/*
 * Sets up push notifications on Android. InitPushNotification first checks Google Play Services
 * and registers the channel that incoming push messages are posted to only when they are
 * available. The availability check reports its outcome to app analytics on every call, success or
 * not. The channel step is skipped below Android 8.0. Both steps resolve the current activity each
 * time they run, so one must be in the foreground when they are called.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Notifications;
using PhototasticAndroid.Screens.Start;
using PhototasticAndroid.Screens.Start.Store;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Notifications
{
    public class FCMHelper
    {
        /// <summary>
        /// Looked up anew on every access rather than cached, so it follows whichever activity the
        /// plugin reports as current.
        /// </summary>
        private static Activity Activity => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
        private static Phototastic.Common.Environment.AppAnalytics AppAnalytics => Phototastic.Common.Environment.CommonAppEnvironment.Current.Analytics;

        public static void InitPushNotification()
        {
            try
            {
                if (IsPlayServicesAvailable())
                {
                    CreateNotificationChannel();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the availability check or the channel setup is caught here, so
                // push setup does not throw to its caller.
                ex.BreakAndLog("InitPushNotification");
            }
        }

        public static bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Activity);
            // Every non-success code yields false. User-resolvable codes are logged with the
            // platform's error text; all other codes are logged with a fixed unsupported-device
            // message.
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    AppAnalytics.LogGooglePlayServicesAvailability(false, GoogleApiAvailability.Instance.GetErrorString(resultCode));
                }

                else
                {
                    AppAnalytics.LogGooglePlayServicesAvailability(false, "This device is not supported");
                }

                return false;
            }
            else
            {
                AppAnalytics.LogGooglePlayServicesAvailability(true, "Google Play Services is available.");
                return true;
            }
        }
        
        public static void CreateNotificationChannel()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            // This id has to match the one FirebaseNotificationService passes to its notification
            // builder, or its notifications target a channel that was never created.
            var channelId = "my_notification_channel";
            var channelName = "my_notification_channel";
            var channelDescription = "";
            var channel = new NotificationChannel(channelId, channelName, NotificationImportance.Default)
            {
                Description = channelDescription
            };

            var notificationManager = (NotificationManager)Activity.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }
    }
}
