/*
 * Creates one new ProductInstaller for each product description it is given. Every installer
 * shares the source file provider and destination folder provider that were passed to the factory,
 * and InstallationBaseFolder simply reads the base folder from that destination provider.
 */
using PCLStorage;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Phototastic.Common.InAppPurchasing {
  public class ProductInstallerFactory : IProductInstallerFactory {
    private readonly IProductInstallSourceFileProvider _sourceFileProvider;
    private readonly IProductInstallDestinationFolderProvider _installDestinationFolderProvider;

    public IFolder InstallationBaseFolder {
      get => _installDestinationFolderProvider.InstallationBaseFolder;
    }

    public ProductInstallerFactory(IProductInstallSourceFileProvider sourceFileProvider,
      IProductInstallDestinationFolderProvider installDestinationFolderProvider) {
      _sourceFileProvider = sourceFileProvider;
      _installDestinationFolderProvider = installDestinationFolderProvider;
    }

    public IProductInstaller GetInstaller(IProductDescription productDescription) {
      return new ProductInstaller(productDescription, _sourceFileProvider, _installDestinationFolderProvider);
    }
  }
}
