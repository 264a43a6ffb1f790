/*
 * Builds the app's Android environment. Create makes one with a settings store that the user id
 * and the prompt service share, sets it as Current, then runs Init, disposing it and rethrowing if
 * any step fails. Init's steps depend on their order: folders are registered before package assets
 * are installed into them and before the grid templates are read from the package folder, and the
 * billing helper exists before the in-app store that wraps it loads the installed products.
 * Context falls back to the application context when no activity is on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using PCLStorage;
using Plugin.CurrentActivity;
using Phototastic.Common;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using Phototastic.Common.InAppPurchasing;
using PhototasticAndroid.InAppSubscription;
using PhototasticAndroid.Notifications;
using Galdaria.Common.Platform;
using Galdaria.Common.Platform.Assets;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Platform.Storage.KeyValueStorage;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Storage.Interfaces;
using Galdaria.Common.Portable.StorageFolders;

namespace PhototasticAndroid.Environment
{
    /// <summary>
    /// The app's environment on Android: made once at the start (PhototasticActivity.InitAppEnvironment), it registers
    /// the app's folders, installs the package assets, loads the grid templates and wires settings, messages,
    /// navigation, the image store and the in-app store with Google Play billing.
    /// </summary>
    public class AppEnvironment : CommonAppEnvironment
    {
        private const string SettingsContainerName = "PhototasticSettings";
        private const string GridTemplatesFileName = "GridTemplates.bin";
        /// <summary>
        /// Matches asset names ending in "_v", digits and ".zip", such as frames_v2.zip; other
        /// assets are not installed as packs.
        /// </summary>
        private static readonly Regex PredefinedPackFileName = new Regex(@"_v\d+\.zip$");

        private readonly UserPromptService _userPromptService;

        public override bool IsAndroid => true;

        /// <summary>
        /// Casts the shared Current: null before one is set, and an InvalidCastException if an
        /// environment of another type was set.
        /// </summary>
        public new static AppEnvironment Current => (AppEnvironment)CommonAppEnvironment.Current;

        /// <summary>The activity on top.</summary>
        public static Activity Activity => CrossCurrentActivity.Current.Activity;

        /// <summary>
        /// Code running while no activity is on top still gets a usable context.
        /// </summary>
        public static Context Context => (Context)Activity ?? Application.Context;

        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        /// <summary>The photos picked (or shared to the app) waiting to go into the collage.</summary>
        public ImageStore ImageStore { get; } = new ImageStore(GlobalConstants.MaxNumberOfSupportedImages);

        public bool IsCouponCodeApplied { get; set; }

        public BillingHelper BillingHelper { get; private set; }

        /// <summary>
        /// Private, so Create is the only way to make one. The message service is given a function
        /// rather than an activity, so it uses whichever activity is on top when a message shows.
        /// </summary>
        private AppEnvironment(IKeyValueStore smallValuesStore, UserPromptService userPromptService)
            : base(new ResourceTranslations(), new ApplicationUserId(smallValuesStore), System.IO.Path.DirectorySeparatorChar, smallValuesStore,
                new UserMessagesService(() => Activity), new NetworkAvailabilityChecker(), new DispatcherInvoker(), userPromptService,
                new AndroidNavigationService())
        {
            _userPromptService = userPromptService;
            // The same prompt service instance is handed to the application services.
            ApplicationServices = new ApplicationServices { UserPromptService = userPromptService };
        }

        /// <summary>Makes the environment, sets it as Current and initializes it.</summary>
        public static async Task<AppEnvironment> Create()
        {
            UnhandledExceptionHandler.RegisterUnhandledExceptionHandlers();
            var settingsStore = new LocalSettingsStore(SettingsContainerName);
            var environment = new AppEnvironment(settingsStore, new UserPromptService(settingsStore));
            // Current is already set while Init runs and stays set even when Init fails.
            SetCurrent(environment);
            try
            {
                await environment.Init();
            }
            catch
            {
                // A failed start disposes the environment, and the bare throw rethrows the
                // original exception with its stack to whoever awaits Create.
                environment.Dispose();
                throw;
            }
            return environment;
        }

        private async Task Init()
        {
            GlobalConstants.Common = new GlobalConstants.Android();
            _userPromptService.RegisterAppStart();

            await InitFolderRegistry();
            await Setup();
            await InstallPackageAssets();
            // A missing or unreadable templates file yields an empty list instead of a failed
            // start.
            GridTemplates = await LoadGridTemplates();

            BillingHelper = new BillingHelper(Context);
            // The subscription service wraps the BillingHelper made on the line above, so that
            // order must stay.
            SetInAppStore(new GaldariaLicenseManagerService(ApplicationUserId), new InAppStoreSubscriptionService(BillingHelper));
            // Installed products are loaded before the design containers are set.
            await InAppStore.LoadInstalledProducts();
            SetDesignContainers();

            FCMHelper.InitPushNotification();
        }

        protected override async Task InitFolderRegistry()
        {
            await base.InitFolderRegistry();
            var registry = FolderRegistry.Current;

            // OpenIfExists reuses the folder and its files on later starts instead of failing or
            // replacing it.
            var packageFolder = await AppLocalFolder.CreateFolderAsync("ApplicationPackage", CreationCollisionOption.OpenIfExists);
            registry.Register(KnownLocation.ApplicationPackage, packageFolder.Path);
            // the images the app ships (empty tile, swap button, "no content" icons) are files of the package
            registry.Register(KnownLocation.Resources, packageFolder.Path);
            // The package, resources and mobile application locations all resolve to the same
            // folder.
            registry.Register(KnownLocation.MobileApplicationFolder, packageFolder.Path);

            var predefinedProductsFolder = await AppLocalFolder.CreateFolderAsync("PredefinedProducts", CreationCollisionOption.OpenIfExists);
            registry.Register(KnownLocation.PredefinedProductsFolder, predefinedProductsFolder.Path);

            var collageStoreFolder = await AppLocalFolder.CreateFolderAsync("CollageStore", CreationCollisionOption.OpenIfExists);
            registry.Register(KnownLocation.CollageStore, collageStoreFolder.Path);
        }

        /// <summary>Copies the package files out of the app's assets and unzips the packs shipped with it (name_vN.zip).</summary>
        private static async Task InstallPackageAssets()
        {
            await Phototastic.Common.Android.ApplicationPackageAssetInstaller.Install();

            // Relies on InitFolderRegistry having registered this location, which Init does
            // earlier.
            var predefinedProductsFolder = await FolderRegistry.Current.GetFolder(KnownLocation.PredefinedProductsFolder);
            var installer = new AssetsInstaller();
            // Only the root of the assets ("") is listed, and matching packs are installed one
            // after another, each awaited.
            foreach (var packFileName in Application.Context.Assets.List("").Where(name => PredefinedPackFileName.IsMatch(name)))
            {
                await installer.Install(packFileName, predefinedProductsFolder);
            }
        }

        private static async Task<List<CollageTemplate>> LoadGridTemplates()
        {
            try
            {
                var packageFolder = await FolderRegistry.Current.GetFolder(KnownLocation.ApplicationPackage);
                // The folder lookup and the file open are both inside the try, so a missing file
                // ends up in the catch.
                return await CollageTemplatesRepo.LoadTemplates(await packageFolder.GetFileAsync(GridTemplatesFileName));
            }
            catch (Exception ex)
            {
                ex.BreakAndLog(nameof(LoadGridTemplates));
                return new List<CollageTemplate>();
            }
        }

        /// <summary>Looks a text up among the app's string resources by its name; unknown names stay as they are.</summary>
        private class ResourceTranslations : ITranslations
        {
            public string Get(string s)
            {
                var context = Application.Context;
                // GetIdentifier returns 0 for a name with no string resource, and the name itself
                // is then returned: Get("Ok") gives the Ok string resource if one exists, else
                // "Ok".
                var id = context.Resources.GetIdentifier(s, "string", context.PackageName);
                return id == 0 ? s : context.Resources.GetString(id);
            }
        }
    }
}
