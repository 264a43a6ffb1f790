using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Phototastic.Common.InAppPurchasing {
  /// <summary>
  /// Fetches the product licenses held by the current application user id from the server API.
  /// </summary>
  public class GaldariaLicenseManagerService : ILicenseManagerService {
    private readonly IApplicationUserId _applicationUserId;

    public GaldariaLicenseManagerService(IApplicationUserId applicationUserId) {
      _applicationUserId = applicationUserId;
    }

    /// <summary>
    /// Loads info about which application is licensed
    /// 
    /// Currently, if this method fails (e.g. no network connection) an empty list is returned.
    /// When network connection is still unavailable when first loading the products, the bought (licensed)
    /// product packs will not be shown as purchased!
    /// This however is no real problem, as after rebooting and when network is available again, the correction takes place.
    /// </summary>
    public async Task<IEnumerable<IProductLicense>> LoadProductLicenses() {
      try {
        var serverApi = CommonAppEnvironment.Current.ServerApi;

        var result = await serverApi.GetProductLicenses(_applicationUserId.UserId);
        // Server-reported errors and thrown exceptions both fall through to an empty list, so
        // callers cannot tell "no licenses" from a failed request.
        if (!result.HasError) return result.Data;
      } catch (Exception) {
      }

      return new List<IProductLicense>();
    }
  }
}
