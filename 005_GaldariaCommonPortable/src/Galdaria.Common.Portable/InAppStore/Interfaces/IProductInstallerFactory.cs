/*
 * Creates an installer for a given product description and exposes the installation base folder.
 */
using PCLStorage;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductInstallerFactory
    {
        IFolder InstallationBaseFolder { get; }
        IProductInstaller GetInstaller(IProductDescription productDescription);
    }
}
