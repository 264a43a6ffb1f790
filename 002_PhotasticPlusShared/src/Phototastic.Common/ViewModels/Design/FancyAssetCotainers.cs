/*
 * Loads design packs from the server, unlocks the ones the user holds a license for, caches the
 * result, and then rebuilds the view-model list from that cache. Loading starts from the
 * constructor, fire-and-forget. LoadFancyContainers always finishes by reading the cache, even
 * when the network check, download or license lookup throws, so an offline start still shows the
 * last saved packs. The shared key-value store is the only hand-off between the download step and
 * the display step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Phototastic.Common.Constants;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Phototastic.Common.ProductAssets
{
    public class FancyAssetContainers
    {
        private readonly IInAppStore _inappStore;
        private readonly IAssetDescriptionDownloader _assetDescriptionDownloader;
        /// <summary>
        /// Evaluates to the literal "FancyPackCacheKey", which is used as the store key.
        /// </summary>
        private string FancyPackCacheKey => nameof(FancyPackCacheKey);

        private readonly IKeyValueStore _store = CommonAppEnvironment.Current.ProtoStore;
        public ObservableCollection<FancyAssetContainerViewModel> AssetContainers { get; set; } = new ObservableCollection<FancyAssetContainerViewModel>();

        public FancyAssetContainers(IInAppStore inappStore, IAssetDescriptionDownloader assetDescriptionDownloader)
        {
            _inappStore = inappStore;
            _assetDescriptionDownloader = assetDescriptionDownloader;
            // The constructor does not wait for loading; AssetContainers may still be the empty
            // initial collection when construction returns.
            LoadFancyContainersInBackground();
        }

        public async void LoadFancyContainersInBackground()
        {
            await LoadFancyContainers();
        }

        public async Task LoadFancyContainers(bool removeProductLicenses = false)
        {
            try
            {
                // A NetworkNotAvailableException raised here is caught below without logging, and
                // the cached packs are then loaded.
                CommonAppEnvironment.Current.NetworkAvailabilityChecker.CheckNetworkAvailability();
                var tags = new List<DesignTagDto>();
                tags = await _assetDescriptionDownloader.LoadDesignContainersFromServer(default(CancellationToken));

                if (removeProductLicenses)
                {
                    // Cleared before reloading, so the lookup below reflects freshly loaded
                    // licenses.
                    _inappStore.RemoveProductLicenses();
                }

                var licenses = await _inappStore.LoadProductLicenses();
                CheckLicenseAndSetLockForDesign(tags, licenses);
                // Only reached on success, so a failed download leaves the earlier cache
                // untouched.
                StoreAssetContainersInCache(tags);
            }
            catch (NetworkNotAvailableException) { }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e, nameof(LoadFancyContainers));
            }
            finally { LoadAssetContainersFromCache(); }
        }

        private static void CheckLicenseAndSetLockForDesign(List<DesignTagDto> tags, IEnumerable<IProductLicense> licenses)
        {
            var licenseArray = licenses as IProductLicense[] ?? licenses.ToArray();
            // Tags without a ProductId are skipped: their IsPurchased and design locks stay as
            // downloaded.
            using (var iter = tags.Where(p => p.ProductId != null).GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var tag = iter.Current;

                    // The basic pack is also unlocked by a premium license; every other pack needs
                    // a license with its own id.
                    var license = tag.ProductId == InAppPurchaseConstants.BasicPackId
                        ? licenseArray.FirstOrDefault(l => l.ProductId == InAppPurchaseConstants.PremiumPackId || l.ProductId == tag.ProductId)
                        : licenseArray.FirstOrDefault(l => l.ProductId == tag.ProductId);

                    tag.IsPurchased = license != null;

                    foreach (var design in tag.Designs)
                    {
                        // This can only clear a lock, never set one: a design downloaded as
                        // unlocked stays unlocked even without a license.
                        design.IsLocked = design.IsLocked && license == null;
                    }
                }
            }
        }

        private void StoreAssetContainersInCache(List<DesignTagDto> packs)
        {
            _store.Backup(FancyPackCacheKey, packs);
        }

        protected virtual void LoadAssetContainersFromCache()
        {
            try
            {
                if (_store.ContainsKey(FancyPackCacheKey))
                {
                    var packs = _store.Restore<List<DesignTagDto>>(FancyPackCacheKey, new List<DesignTagDto>());
                    // Packs are ordered by OrderingKey.
                    var viewmodels = packs.Select(x => new FancyAssetContainerViewModel(x)).OrderBy(x => x.OrderingKey);
                    // Replaces the collection instance instead of editing its items, so a holder
                    // of the earlier instance keeps the old contents.
                    AssetContainers = new ObservableCollection<FancyAssetContainerViewModel>(viewmodels);
                }
            }
            catch
            {
                // Any failure while restoring or projecting drops the cached entry, so the next
                // load starts without it.
                if (_store.ContainsKey(FancyPackCacheKey)) _store.RemoveKey(FancyPackCacheKey);
            }
        }

        public bool IsProductPurchased(string productId)
        {
            if (!AssetContainers.Any()) { return false; }
            // Returns false when no pack matches the id or when the list is empty.
            return AssetContainers.FirstOrDefault(x => x.ProductId == productId)?.IsPurchased ?? false;
        }
    }
}
