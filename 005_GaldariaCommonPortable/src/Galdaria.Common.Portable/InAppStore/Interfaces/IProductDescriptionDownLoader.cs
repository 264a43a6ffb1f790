/*
 * Downloads the full product catalog from the server as a transfer object, cancellable through the
 * supplied token.
 */
using System.Threading;
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore.ProductDescriptionModel;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductDescriptionDownLoader
    {
        Task<AppProductsDescriptionDto> LoadProductDescriptionsFromServer(CancellationToken token);
    }
}
