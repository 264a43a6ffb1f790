/*
 * Returns the zip file for a product inside one fixed source folder, named after ProductId, with
 * the caller choosing the collision behaviour.
 */
using System.Threading.Tasks;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class FromProductIdInstallSourceFileProvider : IProductInstallSourceFileProvider
    {
        public FromProductIdInstallSourceFileProvider(IFolder installationSourceFolder)
        {
            InstallationSourceFolder = installationSourceFolder;
        }

        public async Task<IFile> GetInstallationFile(IProductDescription product, CreationCollisionOption o)
        {
            // For a product whose ProductId is "abc", this opens or creates "abc.zip" in
            // InstallationSourceFolder.
            return await InstallationSourceFolder.CreateFileAsync(product.ProductId + ".zip", o).NoSyncBack();
        }

        public IFolder InstallationSourceFolder { get; }
    }
}
