/*
 * Gives the base folder for installed products, and returns a product's own installation folder,
 * creating it if needed.
 */
using PCLStorage;

using System.Threading.Tasks;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductInstallDestinationFolderProvider
    {
        Task<IFolder> GetOrCreateInstallationFolder(IProductDescription product);
        IFolder InstallationBaseFolder { get; }
    }
}
