/*
 * Combines the licenses from several license managers into one license per product. It loads from
 * each manager in turn, groups the licenses by ProductId, and keeps an active license when one
 * exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppStore.ProductDescriptionModel;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class MergeLicenseManagerService: ILicenseManagerService
    {
        private readonly IEnumerable<ILicenseManagerService> _licenseManagerServices;

        public MergeLicenseManagerService(IEnumerable<ILicenseManagerService> licenseManagerServices)
        {
            _licenseManagerServices = licenseManagerServices;
        }

        public async Task<IEnumerable<IProductLicense>> LoadProductLicenses()
        {
            var allLicenses = await GetAllLicenses();
            // If product "p1" has an inactive license from the first service and an active one
            // from the second, the active one is kept. If both are inactive, the one from the
            // earlier service is kept.
            return allLicenses.GroupBy(p => p.ProductId).Select(productLicenses => productLicenses.FirstOrDefault(p => p.IsActive) ?? productLicenses.First()).ToList();
        }

        private async Task<List<IProductLicense>> GetAllLicenses()
        {
            var licenses = new List<IProductLicense>();
            // Services are queried one at a time; an exception from any of them propagates and no
            // merged result is returned.
            foreach (var licenseManager in _licenseManagerServices)
            {
                var productLicenses = await licenseManager.LoadProductLicenses();
                licenses.AddRange(productLicenses);
            }
            return licenses;
        }
    }
}
