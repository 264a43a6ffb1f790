/*
 * Splash activity that is both the launcher entry and the target for incoming image view, edit and
 * send intents. OnCreate starts app initialization and the clearing of the SharedCollages folder;
 * both are async void calls, so they run without being awaited. Initialization starts analytics,
 * sets up the app environment, pads the splash to at least SplashDurationMs, and then checks
 * camera and storage permissions. Navigation happens either right after that check or in
 * OnRequestPermissionsResult. NavigateTo either passes a handleable incoming intent to
 * ReceivedIntentHandler or opens StartActivity, and NoHistory keeps the splash out of the back
 * stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Java.Lang;
using Phototastic.Common.Android.Helpers;
using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Logging;
using Galdaria.Common.Portable.Profiling;
using Console = System.Console;

namespace PhototasticAndroid.Screens.Start
{
    [Activity(Theme = "@style/Theme.Splash", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true, NoHistory = true, WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    [IntentFilter(new[] { "android.intent.action.VIEW", "android.intent.action.EDIT", "android.intent.action.SEND", "android.intent.action.SEND_MULTIPLE" },
        Categories = new[] { "android.intent.category.DEFAULT" }, DataMimeType = "image/*", Label = "Phototastic Collage")]
    public class SplashActivity : PhototasticActivity
    {
        private const int SplashDurationMs = 2000;// should at least show animation for a few seconds so that user is not annoyed by fast app appearance
        private readonly ReceivedIntentHandler _receivedIntentHandler = new ReceivedIntentHandler();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivitySplash);

            // Neither call is awaited, so OnCreate returns while initialization and folder cleanup
            // are still running.
            ApplicationInit();
            CleanSharedCollagesFolder();
        }

        private async void ApplicationInit()
        {
            var startTime = JavaSystem.CurrentTimeMillis();
            Microsoft.AppCenter.AppCenter.Start("<appcenter-app-secret>", typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

            // The listener is registered before environment initialization, so events logged
            // during startup, such as AppStart, go to it.
            Galdaria.Common.Portable.Logging.Analytics.AddListener(new AppCenterAnalytics());
            using (new PerformanceTester("SplashActivity.InitAppEnvironment"))
            {
                await InitAppEnvironment();
                Environment.Analytics.LogFeatureUsed("AppStart");
            }

            // Waits only for whatever part of the minimum splash time initialization has not
            // already used.
            await EnsureSplashScreenIsShownLongEnough(startTime);

            // When the helper returns true, navigation happens here. Otherwise it waits for
            // OnRequestPermissionsResult.
            if (AppPermissionsHelper.CheckAndRequestCameraAndStoragePermission(this))
            {
                NavigateTo();
            }
        }

        private static async Task EnsureSplashScreenIsShownLongEnough(long startTime)
        {
            // For example, an initialization of 700 ms gives a delay of 2000 - 700 = 1300 ms. An
            // initialization of 2500 ms gives -500, which Max clamps to 0, so there is no delay.
            var initDuration = (int)(JavaSystem.CurrentTimeMillis() - startTime);
            var sleepDuration = System.Math.Max(SplashDurationMs - initDuration, 0);
            if (sleepDuration > 0)
                await Task.Delay(sleepDuration).NoSyncBack();
        }

        private async void CleanSharedCollagesFolder()
        {
            try
            {
                var isSharedCollegesFolderAvailable = await PCLStorage.FileSystem.Current.LocalStorage.CheckExistsAsync("SharedCollages").NoSyncBack();
                // Runs only when SharedCollages exists as a folder. If it is missing or is a file,
                // nothing is deleted.
                if (isSharedCollegesFolderAvailable == PCLStorage.ExistenceCheckResult.FolderExists)
                {
                    var sharedCollagesFolder = await PCLStorage.FileSystem.Current.LocalStorage.GetFolderAsync("SharedCollages");
                    var files = sharedCollagesFolder?.GetFilesAsync();

                    // Files are deleted one at a time. The first exception ends the loop, leaving
                    // the remaining files, and is written to the console.
                    foreach (var file in files?.Result)
                    {
                        await file.DeleteAsync();
                    }
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Navigates whatever the request code or grant results are.
            NavigateTo();
        }

        private void NavigateTo()
        {
            // Runs on the UI thread, because this is called both after awaits in ApplicationInit
            // and from the permission callback.
            RunOnUiThread(() =>
            {
                // Intent is the one that started this activity, for example an image SEND or VIEW
                // intent matched by the filter above.
                if (_receivedIntentHandler.IsIntentHandleable(Intent))
                {
                    _receivedIntentHandler.HandleIntent(this);//shows select image or select collage
                }
                else
                {
                    StartActivity(typeof(StartActivity));
                }
            });
        }
    }
}
