/*
 * Obtains the product licenses available to the app asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface ILicenseManagerService
    {
        Task<IEnumerable<IProductLicense>> LoadProductLicenses();
    }
}
