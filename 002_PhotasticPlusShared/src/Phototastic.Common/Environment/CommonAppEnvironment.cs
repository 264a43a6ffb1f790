/*
 * Abstract root of the app's shared services, published through the static Current so view models
 * and helpers can reach the stores, server API, in-app store, asset catalogs and AppState. A
 * platform subclass passes its services to the constructor, which builds the server API, JSON
 * serializer, in-memory store and folder registry and sets process-wide statics. The subclass then
 * calls the protected steps. Setup creates the protobuf store and AppState, and InitFolderRegistry
 * records the known folders. SetInAppStore must come before SetDesignContainers because the asset
 * catalogs are built from InAppStore, and SetCurrent publishes the instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PCLStorage;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.ProductAssets;
using Galdaria.Common.Portable;
using Galdaria.Common.Portable.Environment;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Implementation;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppSubscription;
using Galdaria.Common.Portable.Interfaces;
using Galdaria.Common.Portable.Network;
using Galdaria.Common.Portable.NetworkService.Interfaces;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.Storage.Implementation;
using Galdaria.Common.Portable.Storage.Interfaces;
using Galdaria.Common.Portable.StorageFolders;

namespace Phototastic.Common.Environment
{
    public abstract class CommonAppEnvironment : IDisposable
    {
        public abstract bool IsAndroid { get; }
        /// <summary>
        /// Only two platforms are distinguished: anything not Android counts as Windows.
        /// </summary>
        public bool IsWindows => !IsAndroid;
        public AppAnalytics Analytics { get; } = new AppAnalytics();
        public PurchaseHelper PurchaseHelper { get; } = new PurchaseHelper();
        /// <summary>
        /// Set once by SetCurrent and cleared by Dispose.
        /// </summary>
        public static CommonAppEnvironment Current { get; protected set; }
        /// <summary>
        /// Next(0, 101) excludes its upper bound, so the value is 0 to 100 inclusive; the seed is
        /// the current millisecond, so there are at most 1000 distinct seeds.
        /// </summary>
        public int RandomNumberBetween0And100 { get; private set; }
        public List<CollageTemplate> GridTemplates { get; protected set; }

        #region Folders

        public IFolder AppLocalFolder => FileSystem.Current.LocalStorage;

        #endregion

        #region KeyValueStores
        /// <summary>
        /// Backed by a fresh dictionary, so its values live only for this process and are lost on
        /// restart.
        /// </summary>
        public IKeyValueStore TransientStore { get; }
        #endregion

        public IApplicationServices ApplicationServices { get; set; }

        public IUserMessages UserMessageService { get; set; }
        public JsonSerializer JsonSerializer { get; }

        public IKeyValueStore SmallValuesStore { get; }

        public IServerApi ServerApi { get; set; }

        public IInAppStore InAppStore { get; private set; }
        public AppState AppState { get; set; }

        public ServerAssets Assets { get; set; }

        public FancyAssetContainers FancyAssets { get; set; }

        public TrendingDesignViewModel TrendingDesignViewModel { get; set; }

        public int DesignId { get; set; }
        public string PackName { get; set; }
        public PurchaseProductOriginPage SourcePage { get; set; }
        public IApplicationUserId ApplicationUserId { get; }

        public ITranslations Translations { get; }

        public IDispatcherInvoker Dispatcher { get; }
        public INetworkAvailabilityChecker NetworkAvailabilityChecker { get; }

        protected CommonAppEnvironment(ITranslations translations, IApplicationUserId appUserId, char pathSeparatorChar, IKeyValueStore smallValuesStore, IUserMessages userMessages, INetworkAvailabilityChecker networkAvailabilityChecker, IDispatcherInvoker dispatcherInvoker, IUserPromptService userPromptService,
            IPhototasticNavigationService phototasticNavigationService)
        {
            Translations = translations;
            SmallValuesStore = smallValuesStore;
            UserMessageService = userMessages;
            NetworkAvailabilityChecker = networkAvailabilityChecker;
            Dispatcher = dispatcherInvoker;
            UserPromptService = userPromptService;
            NavigationService = phototasticNavigationService;
            RandomNumberBetween0And100 = new Random(DateTime.Now.Millisecond).Next(0, 101);
            var serverFactory = new ServerApiFactory(new HttpClientFactory(), networkAvailabilityChecker);
            ServerApi = serverFactory.GetApi();
            JsonSerializer = new JsonSerializer();
            TransientStore = new DictionaryBasedStore(new Dictionary<string, object>());
            ApplicationUserId = appUserId;
            // This is a static shared by all StringExtension path helpers in the process, so the
            // last environment constructed sets it for everyone.
            StringExtension.PathSeparatorChar = pathSeparatorChar;
            ProtoBufInit.Init();
            // Replaces any registry already in the process; InitFolderRegistry registers into this
            // instance.
            FolderRegistry.Current = new FolderRegistry();
        }

        /// <summary>
        /// ProtoStore must exist before AppState is built, because AppState hands it to the
        /// selected-template store. Both folders are opened if present and created otherwise.
        /// AppState.Init is awaited, so its members are ready once Setup completes.
        /// </summary>
        protected async Task Setup()
        {
            var protoStoreFolder = await AppLocalFolder.CreateFolderAsync("Proto", CreationCollisionOption.OpenIfExists).NoSyncBack();
            ProtoStore = new BinarySerializedStorageFileStore(new ProtobufSerializer(), protoStoreFolder);
            var collagesBaseFolder = await AppLocalFolder.CreateFolderAsync("MyCollages", CreationCollisionOption.OpenIfExists).NoSyncBack();
            AppState = new AppState(SmallValuesStore, ProtoStore);
            await AppState.Init(collagesBaseFolder).NoSyncBack();
        }

        /// <summary>
        /// Registers the app folder and three subfolders of it, creating them when missing, under
        /// their KnownLocation keys; it is virtual so a platform can add more locations.
        /// </summary>
        protected virtual async Task InitFolderRegistry()
        {
            var reg = FolderRegistry.Current;
            reg.Register(KnownLocation.AppFolder, AppLocalFolder.Path);

            var installedProductsFolder = await AppLocalFolder.CreateFolderAsync("InstalledProducts", CreationCollisionOption.OpenIfExists).NoSyncBack();
            reg.Register(KnownLocation.InstalledProductsFolder, installedProductsFolder.Path);

            var productsDownloadFolder = await AppLocalFolder.CreateFolderAsync("Downloads", CreationCollisionOption.OpenIfExists).NoSyncBack();
            reg.Register(KnownLocation.DownloadFolder, productsDownloadFolder.Path);

            var packsFolder = await AppLocalFolder.CreateFolderAsync("DownloadedDesigns", CreationCollisionOption.OpenIfExists).NoSyncBack();
            reg.Register(KnownLocation.DesignFolder, packsFolder.Path);
        }

        /// <summary>
        /// Installed product packs are read through a ProductPackLoader wrapped in an
        /// InstalledProductPacksLoader.
        /// </summary>
        protected void SetInAppStore(ILicenseManagerService licenseManagerService, IInAppStoreSubscriptionService inAppStoreSubscriptionService)
        {
            var productPackLoader = new ProductPackLoader();

            InAppStore = new InAppStore(licenseManagerService, inAppStoreSubscriptionService, new InstalledProductPacksLoader(productPackLoader));
        }

        /// <summary>
        /// Reads InAppStore, so SetInAppStore must run first. One description downloader is shared
        /// by Assets and FancyAssets, while trending designs use a separate CDN address.
        /// </summary>
        protected void SetDesignContainers()
        {
            var assetContainerDownloader = new AssetContainerDescriptionDownloader(NetworkApiConstants.BaseCdnUri);
            var trendingDesignDownloader = new TrendingDesignDownlaoder(NetworkApiConstants.BaseTrendingDesignCdnUri);
            Assets = new ServerAssets(InAppStore, assetContainerDownloader);
            FancyAssets = new FancyAssetContainers(InAppStore, assetContainerDownloader);
            TrendingDesignViewModel = new TrendingDesignViewModel(InAppStore, trendingDesignDownloader);
            
        }

        /// <summary>
        /// A second call keeps the existing instance and only triggers the debug break-and-log, so
        /// Dispose must clear Current before another environment can be published.
        /// </summary>
        protected static void SetCurrent(CommonAppEnvironment appEnvironment)
        {
            if (Current != null)
            {
                Dbg.BreakAndLog();
            }
            else
            {
                Current = appEnvironment;
            }
        }

        /// <summary>
        /// Clears the static Current so a new environment can be registered; an override that skips
        /// the base call leaves Current set.
        /// </summary>
        public virtual void Dispose()
        { 
            Current = null;
        }
        public IUserPromptService UserPromptService { get; set; }
        public IKeyValueStore ProtoStore { get; protected set; }
        public IPhototasticNavigationService NavigationService { get; }
    }
}
