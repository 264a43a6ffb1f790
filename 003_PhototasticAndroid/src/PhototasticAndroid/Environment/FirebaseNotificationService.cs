/*
 * Receives Firebase Cloud Messaging traffic. Each incoming data message becomes one local
 * notification, and each new device token is registered with an Azure notification hub. The title,
 * body, optional image URL, target page and pack key all come from the message's data dictionary
 * through small lookup helpers, each of which yields null when its key is absent. Tapping the
 * notification opens either the designs screen or the start screen, with the pack key attached as
 * an extra.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using Firebase.Messaging;
using Java.Net;
using PhototasticAndroid.Notifications;
using PhototasticAndroid.Screens.Start;
using PhototasticAndroid.Screens.Start.Store;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Logging;
using WindowsAzure.Messaging;
using Console = System.Console;
using Type = System.Type;
using Uri = Android.Net.Uri;

namespace PhototasticAndroid.Notifications
{
    [Service(Exported = false)]
    [IntentFilter(new [] { "com.google.firebase.MESSAGING_EVENT" })]
    [IntentFilter(new [] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseNotificationService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            SendNotification(message);
        }

        void SendNotification(RemoteMessage message)
        {
            try
            {
                // The target activity comes from the page field. SingleTop lets an instance of
                // that activity already on top receive the intent instead of stacking a new copy.
                var intent = new Intent(this, GetActivityType(message));
                intent.AddFlags(ActivityFlags.SingleTop);
                intent.PutExtra(DesignsActivity.DesignNotificationPackNameKey, GetKey(message));
                // Request code 0 with OneShot means this pending intent can be fired only once.
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

                var notificationBuilder = new NotificationCompat.Builder(this, "my_notification_channel");

                // The image is downloaded synchronously inside this call. A failed download is
                // caught on its own, so the notification is still posted, just without a large
                // icon.
                var imageUrl = GetImage(message);
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    try
                    {
                        URL url = new URL(imageUrl);
                        HttpURLConnection urlConnection = (HttpURLConnection)url.OpenConnection();
                        urlConnection.DoInput = true;
                        urlConnection.Connect();
                        System.IO.Stream input = urlConnection.InputStream;
                        Bitmap myBitmap = BitmapFactory.DecodeStream(input);
                        urlConnection.Dispose();

                        notificationBuilder.SetLargeIcon(myBitmap);
                    }
                    catch (Exception ex)
                    {
                        ex.BreakAndLog("SendNotification");
                    }
                }

                // The body is used both as the collapsed text and as the expanded big-text body.
                // The small icon, and the channel id set on the builder above, are the same for
                // every message.
                notificationBuilder.SetContentTitle(GetTitle(message))
                    .SetSmallIcon(Resource.Drawable.ic_logo_bakcground_removed)
                    .SetAutoCancel(true)
                    .SetShowWhen(false)
                    .SetContentText(GetMessage(message))
                    .SetStyle(new NotificationCompat.BigTextStyle().BigText(GetMessage(message)))
                    .SetContentIntent(pendingIntent);

                var notificationManager = NotificationManager.FromContext(this);

                // Notification id 0 is reused for every message, so a new push replaces the
                // previous one instead of adding another.
                notificationManager.Notify(0, notificationBuilder.Build());
            }
            catch (Exception ex)
            {
                ex.BreakAndLog("SendNotification");
            }
        }

        // Called when Firebase issues or rotates this device's token; the token is passed straight
        // to the hub registration.
        public override void OnNewToken(string token)
        {
            SendRegistrationToServer(token);
        }

        void SendRegistrationToServer(string token)
        {
            try
            {
                var hub = new NotificationHub("phototastic", "Endpoint=sb://notification-hub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY>", this);

                var tags = new List<string>();

                var registration = hub.Register(token, tags.ToArray()); ;
                var regID = registration.RegistrationId;
            }
            catch (Exception ex)
            {
                // A failed registration is recorded as an analytics event keyed by the exception
                // source, with its message as the value, and is not retried here.
                Analytics.AddEvent("AquirePushNotificationChannelAndRegister", new Dictionary<string, string> { { ex.Source, ex.Message } });
            }
        }

        static string GetMessage(RemoteMessage remoteMessage)
        {
            remoteMessage.Data.TryGetValue("message", out var data);
            return data;
        }

        static string GetTitle(RemoteMessage message)
        {
            message.Data.TryGetValue("title", out var data);
            return data;
        }

        static string GetImage(RemoteMessage message)
        {
            message.Data.TryGetValue("image", out var data);
            return data;
        }

        // Only the exact, case-sensitive value DesignPage selects DesignsActivity. A missing page
        // value, or any other value, falls back to StartActivity.
        static Type GetActivityType(RemoteMessage message)
        {
            message.Data.TryGetValue("page", out var data);
            if (data == "DesignPage")
                return typeof(DesignsActivity);
            else
                return typeof(StartActivity);
        }

        static string GetKey(RemoteMessage message)
        {
            message.Data.TryGetValue("key", out var data);
            return data;
        }
    }
}
