/*
 * Installs a purchasable product by clearing its destination folder, unzipping the product's
 * source file into it and then writing a flag file that holds the product id. Uninstall removes
 * the whole folder. Install runs it through RunFailSafe both before unzipping and after any
 * failure, then rethrows, so the folder never keeps a half-finished install with a flag file.
 */
using System.Threading.Tasks;
using PCLStorage;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Implementation;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Storage.Unzip;

namespace Phototastic.Common.InAppPurchasing {
  public class ProductInstaller : IProductInstaller {
    private readonly IProductDescription _product;
    private readonly IProductInstallSourceFileProvider _sourceFileProvider;
    /// <summary>
    /// It is read on every call, so changing it after construction changes where later installs and
    /// uninstalls take place.
    /// </summary>
    public IProductInstallDestinationFolderProvider InstallDestinationFolderProvider { get; set; }

    public ProductInstaller(IProductDescription product, IProductInstallSourceFileProvider sourceFileProvider,
      IProductInstallDestinationFolderProvider installDestinationFolderProvider) {
      _product = product;
      _sourceFileProvider = sourceFileProvider;
      InstallDestinationFolderProvider = installDestinationFolderProvider;
    }

    public async Task Install() {
      // A previous install, complete or partial, is removed first so that no stale files mix with
      // the new ones.
      await UninstallWithoutException();

      IFolder productFolder = await GetInstallationFolder();

      try {
        // The source file is opened, not created, so it must already exist from an earlier
        // download.
        IFile sourceFile = await _sourceFileProvider.GetInstallationFile(_product, CreationCollisionOption.OpenIfExists);

        using (System.IO.Stream sourceStream = await sourceFile.OpenAsync(FileAccess.Read)) {
          await Unzip.UnzipStream(sourceStream, productFolder).NoSyncBack();
        }
        // after unzipping and actually having the files in place, mark the pack as installed
        await SetInstalled(productFolder, _product.ProductId);
      } catch {
        await UninstallWithoutException();
        throw;
      }
    }

    public async Task Uninstall() {
      // The folder is obtained through get-or-create, so uninstalling a product that was never
      // installed creates an empty folder and then deletes it.
      var folder = await InstallDestinationFolderProvider.GetOrCreateInstallationFolder(_product).NoSyncBack();
      await folder.DeleteAsync().NoSyncBack();
    }

    private async Task UninstallWithoutException() {
      await RunFailSafe.Run(async () => await Uninstall().NoSyncBack()).NoSyncBack();
    }

    private async Task<IFolder> GetInstallationFolder() {
      return await InstallDestinationFolderProvider.GetOrCreateInstallationFolder(_product);
    }

    /// <summary>
    /// Public and static so that any folder can be marked as installed. The file name comes from
    /// ProductPackLoader, and ReplaceExisting overwrites an older flag file.
    /// </summary>
    public static async Task SetInstalled(IFolder folder, string productId) {
      IFile file =
        await folder.CreateFileAsync(ProductPackLoader.ProductInstalledFlagFileName, CreationCollisionOption.ReplaceExisting).NoSyncBack();
      await file.WriteAllTextAsync(productId).NoSyncBack();
    }
  }
}
