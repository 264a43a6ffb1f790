/*
 * Retrieves the store license for a given product identifier asynchronously.
 */
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppSubscription
{
    public interface IStoreSubscriptionLicenseService
    {
        Task<IProductLicense> GetProductLicense(string productId);
    }
}
