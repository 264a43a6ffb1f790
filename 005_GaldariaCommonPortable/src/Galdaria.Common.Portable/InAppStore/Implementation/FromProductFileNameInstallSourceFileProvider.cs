/*
 * Returns the zip file for a product inside one fixed source folder. The file is named after the
 * product's file name, and the caller's collision option decides whether an existing file is
 * opened, replaced or rejected.
 */
using System;
using System.Threading.Tasks;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class FromProductFileNameInstallSourceFileProvider : IProductInstallSourceFileProvider
    {
        public IFolder InstallationSourceFolder { get; }

        public FromProductFileNameInstallSourceFileProvider(IFolder installationSourceFolder)
        {
            InstallationSourceFolder = installationSourceFolder;
        }

        public async Task<IFile> GetInstallationFile(IProductDescription product, CreationCollisionOption opts)
        {
            return await InstallationSourceFolder.CreateFileAsync(product.ProductFileName + ".zip", opts).NoSyncBack();
        }
    }
}
