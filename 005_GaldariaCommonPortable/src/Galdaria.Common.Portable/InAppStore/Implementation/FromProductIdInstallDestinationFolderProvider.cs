/*
 * Gives each product its own subfolder under one base folder, named by ProductId and created on
 * first request.
 */
using System;
using System.Threading.Tasks;
using PCLStorage;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class FromProductIdInstallDestinationFolderProvider : IProductInstallDestinationFolderProvider
    {
        public IFolder InstallationBaseFolder { get; private set; }

        public FromProductIdInstallDestinationFolderProvider(IFolder installationFolder)
        {
            InstallationBaseFolder = installationFolder;
        }

        public async Task<IFolder> GetOrCreateInstallationFolder(IProductDescription product)
        {
            // OpenIfExists makes repeated calls for the same product return the existing folder
            // instead of failing or replacing it.
            return await InstallationBaseFolder.CreateFolderAsync(product.ProductId, CreationCollisionOption.OpenIfExists);
        }
    }
}
