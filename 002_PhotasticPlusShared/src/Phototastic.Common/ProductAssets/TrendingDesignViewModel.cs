/*
 * Loads the trending and new design lists for the user's region from the server and marks each
 * design as purchased or locked according to the user's product licenses. Both lists are written
 * to a key-value store, and the bindable collections are always filled from that store, even when
 * the download fails. RegionId is static and is shared by all instances. UpdateTrendingCount
 * reports the current DesignId to the server and then resets it to zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Phototastic.Common.Environment;
using Phototastic.Common.Extensions;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Phototastic.Common.ProductAssets {
  public class TrendingDesignViewModel {
    private readonly ITrendingDesignsDownloader _trendingDesignsDownloader;
    private readonly IInAppStore _inappStore;
    /// <summary>
    /// The field initializer runs before the constructor body, so the store is whichever ProtoStore
    /// is current when the object is created.
    /// </summary>
    private readonly IKeyValueStore _store = CommonAppEnvironment.Current.ProtoStore;
    private string TrendingDesignsCacheKey => "TrendingDesignsCacheKey";
    private string RegionIdCacheKey => "RegionIdCacheKey";
    private string NewDesignsCacheKey => "NewDesignsCacheKey";
    /// <summary>
    /// LoadDesignsFromCache assigns a new collection instead of changing this one, so consumers
    /// must read the property again to see the loaded items.
    /// </summary>
    public ObservableCollection<TrendingDesignAsset> TrendingDesigns { get; set; } =
      new ObservableCollection<TrendingDesignAsset>();

    public ObservableCollection<TrendingDesignAsset> NewDesigns { get; set; } =
      new ObservableCollection<TrendingDesignAsset>();

    public static string RegionId { get; set; }

    public TrendingDesignViewModel(IInAppStore inappStore,
      ITrendingDesignsDownloader trendingDesignsDownloader) {
      _inappStore = inappStore;
      _trendingDesignsDownloader = trendingDesignsDownloader;
      // The load is started through the dispatcher and not awaited. LoadDesignsInBackground is
      // async void, so no task is returned to wait on.
      CommonAppEnvironment.Current.Dispatcher.Invoke(() => LoadDesignsInBackground());
    }

    public async void LoadDesignsInBackground() {
      // This short delay yields before the network work starts.
      await Task.Delay(10);
      await LoadDesigns();
    }

    public string GetPackName(List<KeyValuePair<string, string>> packPair) {
      return CommonAppEnvironment.Current.ApplicationServices.GetCountrySpecificTagName(packPair);
    }

    /// <summary>
    /// The order is: check the network, resolve the region, download, apply licenses, write to the
    /// cache. Whatever path is taken, the finally block fills both collections from the cache, so
    /// an error or an empty region leaves the last cached lists in place.
    /// </summary>
    public async Task LoadDesigns() {
      using (new PerformanceTester("Trending_Design_API_Loading")) {
        try {
          await CommonAppEnvironment.Current.NetworkAvailabilityChecker.CheckNetworkAvailabilityAsync();
          GetRegionId();
          var trendDesigns = new List<TrendingDesignDto>();
          var newDesigns = new List<TrendingDesignDto>();
          // Returning here still runs the finally block, so cached designs are shown.
          if (string.IsNullOrEmpty(RegionId)) return;

          // A default CancellationToken can never be cancelled.
          var data = await _trendingDesignsDownloader.LoadTrendingDesignFromServer(new CancellationToken(), RegionId);
          trendDesigns = data?.TrendsList;
          newDesigns = data?.NewDesignList;

          var licenses = await _inappStore.LoadProductLicenses();
          var productLicenses = licenses as IProductLicense[] ?? licenses.ToArray();
          // A null list, from a null response or a missing field, leaves the previous cached entry
          // untouched.
          if (trendDesigns != null) {
            CheckLicenseAndSetLockForDesigns(trendDesigns, productLicenses);
            StoreTrendingDesignsInCache(trendDesigns);
          }

          if (newDesigns != null) {
            CheckLicenseAndSetLockForDesigns(newDesigns, productLicenses);
            StoreNewDesignsInCache(newDesigns);
          }
        } catch (NetworkNotAvailableException) {
          // Ignored -- No network error is handled by the caller by displaying another error message
          // The regular cache loading below will do its job
        } catch (Exception ex) {
          Dbg.BreakAndLog(ex);
        } finally {
          LoadDesignsFromCache(TrendingDesignsCacheKey);
          LoadDesignsFromCache(NewDesignsCacheKey);
        }
      }
    }

    /// <summary>
    /// The country code and the region codes are both trimmed and upper-cased before they are
    /// compared, so " gb" matches "GB". The finally block reads the region back from the cache:
    /// after success this is the same value, and after an exception the last region that was stored
    /// is used.
    /// </summary>
    public void GetRegionId() {
      try {
        var countryCode = CommonAppEnvironment.Current.ApplicationServices.GetCountryCode();
        List<RegionDto> regionPack = RegionHelper.GetRegionList();
        var region = regionPack.Find(x => x.Countries.Any(c => c.CountryCode.Trim().ToUpper() == countryCode?.Trim().ToUpper()));
        // An unknown country falls back to the first region. An empty region list throws here,
        // which leads to the catch block and the cached value.
        if(region == null) region = regionPack[0];
        RegionId = region.RegionId;
        _store.Backup(RegionIdCacheKey, RegionId);
      } catch (Exception e) {
        Dbg.BreakAndLog(e);
      } finally {
        GetRegionIdFromCache(RegionIdCacheKey);
      }
    }

    private void GetRegionIdFromCache(string cacheKey) {
      try {
        if (_store.ContainsKey(cacheKey)) {
          RegionId = _store.Restore<string>(cacheKey);
        }
      } catch {
        // A cached entry that cannot be read is deleted so that later reads do not fail on it
        // again.
        if (_store.ContainsKey(cacheKey)) _store.RemoveKey(cacheKey);
      }
    }

    /// <summary>
    /// A design with the basic pack id counts as purchased if the user holds either the premium
    /// license or the basic one. Every other design needs a license with its exact id. Designs
    /// without a ProductId are skipped.
    /// </summary>
    private static void CheckLicenseAndSetLockForDesigns(List<TrendingDesignDto> tags,
      IEnumerable<IProductLicense> licenses) {
      var list = licenses as IProductLicense[] ?? licenses.ToArray();
      foreach (var tag in tags.Where(p => p.ProductId != null)) {
        var license = tag.ProductId == Constants.InAppPurchaseConstants.BasicPackId
          ? list.FirstOrDefault(
            l => l.ProductId == Constants.InAppPurchaseConstants.PremiumPackId || l.ProductId == tag.ProductId)
          : list.FirstOrDefault(l => l.ProductId == tag.ProductId);

        tag.IsPurchased = license != null;
        // This only ever clears the lock: a design stays locked only if it was locked and no
        // license was found, and a design that was unlocked stays unlocked.
        tag.IsLocked = tag.IsLocked && license == null;
      }
    }

    private void StoreTrendingDesignsInCache(List<TrendingDesignDto> packs) {
      _store.Backup(TrendingDesignsCacheKey, packs);
    }

    private void StoreNewDesignsInCache(List<TrendingDesignDto> packs) {
      _store.Backup(NewDesignsCacheKey, packs);
    }

    /// <summary>
    /// TrendingDesignsCacheKey fills TrendingDesigns, and any other key fills NewDesigns. If the
    /// key is absent, nothing changes. If restoring fails, the entry is removed.
    /// </summary>
    protected virtual void LoadDesignsFromCache(string cacheKey) {
      try {
        if (_store.ContainsKey(cacheKey)) {
          var dtos = (_store.Restore(cacheKey, new List<TrendingDesignDto>()));
          var designs = dtos.Select(x => new TrendingDesignAsset(x));
          if (cacheKey == TrendingDesignsCacheKey) {
            TrendingDesigns = new ObservableCollection<TrendingDesignAsset>(designs);
          } else {
            NewDesigns = new ObservableCollection<TrendingDesignAsset>(designs);
          }
        }
      } catch {
        if (_store.ContainsKey(cacheKey)) _store.RemoveKey(cacheKey);
      }
    }

    /// <summary>
    /// Sends an update to the server, asynchronously, to update Trending Count
    /// </summary>
    public async void UpdateTrendingCount() {
      // A DesignId of zero means there is nothing to report. The id is reset to zero only after
      // the server call succeeds, so a failed call keeps the id for a later attempt.
      if (CommonAppEnvironment.Current.DesignId == 0)
        return;
      try {
        using (new PerformanceTester("Trending_Design_Count_Update")) {
          var countryCode = CommonAppEnvironment.Current.ApplicationServices.GetCountryCode();
          await CommonAppEnvironment.Current.ServerApi.UpdateTrendingCount(CommonAppEnvironment.Current.DesignId,
            countryCode);
          CommonAppEnvironment.Current.DesignId = 0;
        }
      } catch (Exception ex) {
        CommonAppEnvironment.Current.Analytics.LogHandledException(ex, "UpdateTrendingCount");
      }
    }
  }
}
