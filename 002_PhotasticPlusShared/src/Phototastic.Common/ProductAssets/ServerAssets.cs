/*
 * Keeps per-type lists of server-provided asset containers in step with a key-value cache. Loading
 * runs in two stages. First the asset descriptions are downloaded and written to the store as tag
 * lists, one key per asset type. Then, whether or not the download worked, each mapped type is
 * rebuilt from the store into AssetContainerViewModel objects sorted by OrderingKey. A collection
 * is only filled while it is empty, so refreshed cache data reaches it after PurgeCache clears it.
 * Loading starts from the constructor without being awaited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Storage.Interfaces;
namespace Phototastic.Common.ProductAssets
{
    public class ServerAssets : AppAssets
    {
        /// <summary>
        /// The store is static and read from the environment when the type is first used, so
        /// CommonAppEnvironment.Current must be set before then.
        /// </summary>
        private static readonly IKeyValueStore _store = CommonAppEnvironment.Current.ProtoStore;
        /// <summary>
        /// Each value is one of the public ObservableCollection properties, held under its
        /// IEnumerable interface and cast back wherever it is changed. Types missing from this map
        /// are neither loaded from the cache nor accepted by AddAssetContainerViewModel.
        /// </summary>
        private readonly Dictionary<AssetType, IEnumerable<AssetContainerViewModel>> _serverassetTypeToCollection;
        private readonly IAssetDescriptionDownloader _assetDescriptionDownloader;
        private readonly CancellationToken _cancellationToken;
        public ObservableCollection<AssetContainerViewModel> Stickers { get; } = new ObservableCollection<AssetContainerViewModel>();
        public ObservableCollection<AssetContainerViewModel> Backgrounds { get; } = new ObservableCollection<AssetContainerViewModel>();
        public ObservableCollection<AssetContainerViewModel> TileFrames { get; } = new ObservableCollection<AssetContainerViewModel>();
        public ObservableCollection<AssetContainerViewModel> Lights { get; } = new ObservableCollection<AssetContainerViewModel>();
        public ObservableCollection<AssetContainerViewModel> CollageFrames { get; } = new ObservableCollection<AssetContainerViewModel>();
        public ObservableCollection<AssetContainerViewModel> TileMasks { get; } = new ObservableCollection<AssetContainerViewModel>();
        public ObservableCollection<AssetContainerViewModel> TextStickers { get; } = new ObservableCollection<AssetContainerViewModel>();

        private static string AssetTypeTagListCacheKey(AssetType assetType)
        {
            // Example: AssetType.Background gives TagsCache_Background. Writing, reading and
            // purging all build the key here, so they agree.
            return $"TagsCache_{assetType}";
        }

        public ServerAssets(IInAppStore inAppStore, IAssetDescriptionDownloader assetDescriptionDownloader) : base(inAppStore)
        {
            _assetDescriptionDownloader = assetDescriptionDownloader;
            _cancellationToken = new CancellationToken();

            _serverassetTypeToCollection = new Dictionary<AssetType, IEnumerable<AssetContainerViewModel>>
            {
                {AssetType.Background, Backgrounds},
                {AssetType.Sticker, Stickers},
                {AssetType.TileFrame, TileFrames},
                {AssetType.Light, Lights},
                {AssetType.CollageFrame, CollageFrames},
                {AssetType.TileMask, TileMasks},
                {AssetType.TextSticker, TextStickers},
            };
            // Not awaited, so the constructor returns before any containers are loaded and the
            // collections fill in later.
            LoadAppAssetsInBackground();
        }

        /// <summary>
        /// Removes the cache key for every AssetType value, including types not in the map, then
        /// empties the seven collections so a later load can fill them again.
        /// </summary>
        public void PurgeCache()
        {
            var assetTypes = Enum.GetValues(typeof(AssetType)).Cast<AssetType>().ToList();
            foreach (var assetType in assetTypes)
            {
                _store.RemoveKey(AssetTypeTagListCacheKey(assetType));
            }

            foreach (var a in _serverassetTypeToCollection.Keys)
            {
                ((ObservableCollection<AssetContainerViewModel>)_serverassetTypeToCollection[a]).Clear();
            }
        }

        public async void RetryLoadAppAssetsInBackground()
        {
            // A non-empty Backgrounds list is taken as proof that an earlier load worked, and only
            // that type is checked before loading again.
            if (_serverassetTypeToCollection[AssetType.Background].Any()) return;
            await LoadAppAssets();
        }

        public async void LoadAppAssetsInBackground()
        {
            await LoadAppAssets();
        }

        public async Task LoadAppAssets()
        {
            try
            {
                // When offline this throws NetworkNotAvailableException, which the catch below
                // swallows. The download is skipped, and the finally block still shows what was
                // cached before.
                await CommonAppEnvironment.Current.NetworkAvailabilityChecker.CheckNetworkAvailabilityAsync();
                var assets = new List<AssetsDto>();
                assets = await _assetDescriptionDownloader.LoadAssetContainersFromServer(_cancellationToken);

                StoreAssetContainersInCache(assets);
            }
            catch (NetworkNotAvailableException)
            {
                // Ignore
            }
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex, nameof(LoadAppAssets));
            }
            finally
            {
                // Runs on success and on every failure, so the collections are always fed from the
                // store and never straight from the download.
                LoadAssetContainersFromCache(_serverassetTypeToCollection.Select(x => x.Key));
            }
        }
        private void StoreAssetContainersInCache(IEnumerable<AssetsDto> assetsDtoList)
        {
            foreach (var a in assetsDtoList)
            {
                // Tags are saved already sorted by OrderNumber, so that order decides ties when
                // containers are later sorted by OrderingKey.
                _store.Backup(AssetTypeTagListCacheKey(a.AssetType), a.Tags.OrderBy(x => x.OrderNumber));
            }
        }

        protected virtual void LoadAssetContainersFromCache(IEnumerable<AssetType> assetTypes)
        {
            foreach (var assetType in assetTypes)
            {
                try
                {
                    if (!_store.ContainsKey(AssetTypeTagListCacheKey(assetType)))
                    {
                        continue;
                    }
                    // Select is lazy, so the view models are only built in the loop below, inside
                    // this try, and a failing constructor is caught too.
                    var tags = _store.Restore(AssetTypeTagListCacheKey(assetType), new List<TagDto>());
                    var viewModels = tags.Select(x => new AssetContainerViewModel(x, assetType));
                    // A collection that already has items is left as it is, so a second load with
                    // fresh cache data neither replaces nor duplicates what is shown.
                    if (_serverassetTypeToCollection[assetType].Any())
                    {
                        continue;
                    }
                    foreach (var i in viewModels)
                    {
                        AddAssetContainerViewModel(assetType, i);
                    }
                }
                catch
                {
                    // Any failure while reading or building one type deletes that type's cache
                    // key, so the next load does not hit the same bad entry; the other types still
                    // load.
                    if (_store.ContainsKey(AssetTypeTagListCacheKey(assetType))) _store.RemoveKey(AssetTypeTagListCacheKey(assetType));
                }
            }
        }

        private void AddAssetContainerViewModel(AssetType type, AssetContainerViewModel vm)
        {
            // This check is for debugging only, and the collection lookup uses the type parameter,
            // not vm.AssetType.
            Dbg.IsTrue(vm.AssetType != AssetType.Undefined, nameof(AddAssetContainerViewModel));

            if (!_serverassetTypeToCollection.ContainsKey(type)) return;

            var collection = (ObservableCollection<AssetContainerViewModel>)_serverassetTypeToCollection[type];
            if (!collection.Contains(vm)) collection.Add(vm);

            // The whole collection is re-sorted after each add, so loading n containers sorts n
            // times; only the final order matters.
            OrderAssetContainersForType(type);
        }

        private void OrderAssetContainersForType(AssetType type)
        {
            // ToList reads the items before Clear empties the same collection, which a lazy
            // OrderBy would otherwise see as empty. The sort is stable, so keys [2, 1, 2] for [A,
            // B, C] give [B, A, C].
            var newSortedByPosition = _serverassetTypeToCollection[type].OrderBy(a => a.OrderingKey).ToList();
            var collection = (ObservableCollection<AssetContainerViewModel>)_serverassetTypeToCollection[type];
            collection.Clear();
            collection.AddRange(newSortedByPosition);
        }
    }
}
