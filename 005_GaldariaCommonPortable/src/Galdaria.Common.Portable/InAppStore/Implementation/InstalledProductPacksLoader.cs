/*
 * Finds product pack folders and loads each through the injected IProductPackLoader. A failure in
 * one folder becomes a failed result instead of an exception. The parameterless LoadProducts first
 * lists the immediate subfolders of the installed-products and predefined-products locations,
 * resolved through FolderRegistry. It then loads those subfolders in that order. A location that
 * can't be opened or listed is logged and skipped, so the result can be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.StorageFolders;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class InstalledProductPacksLoader : IInstalledProductPacksLoader
    {
        private readonly IProductPackLoader _productPackLoader;

        public InstalledProductPacksLoader(IProductPackLoader productPackLoader)
        {
            _productPackLoader = productPackLoader;
        }

        public async Task<List<IProductPackLoadResult>> LoadProducts()
        {
            var folders = await GetInstallLocations().NoSyncBack();
            return await LoadProducts(folders).NoSyncBack();
        }

        public async Task<List<IProductPackLoadResult>> LoadProducts(IReadOnlyList<IFolder> installLocations)
        {
            var products = new List<IProductPackLoadResult>();
            // Folders are loaded one after another; a failure in one does not stop the rest.
            foreach (var productFolder in installLocations)
            {
                try
                {
                    var product = await _productPackLoader.LoadProductFromFolder(productFolder);
                    products.Add(product);
                }
                catch (Exception ex)
                {
                    ex.BreakAndLog();
                    // The failed folder still produces an entry built from the exception and
                    // folder name, giving one result per input folder.
                    products.Add(new ProductPackLoadResult(ex, productFolder.Name));
                }
            }
            return products;
        }

        private async Task<List<IFolder>> GetInstallLocations()
        {
            // Installed products are listed before predefined ones, and results keep that order.
            var folderKeys = new List<KnownLocation>
            {
                KnownLocation.InstalledProductsFolder,
                KnownLocation.PredefinedProductsFolder
            };

            IEnumerable<string> folderNames = folderKeys.Select(key => FolderRegistry.Current.GetFolderName(key));
                    
            var productFolders = new List<IFolder>();
            foreach (var folderName in folderNames)
                try
                {
                    // Each direct subfolder counts as one product; deeper folders are not
                    // searched.
                    var subFolders = (await (await FileSystem.Current.GetFolderFromPathAsync(folderName).NoSyncBack()).GetFoldersAsync().NoSyncBack()).ToList();
                    productFolders.AddRange(subFolders);

                }
                catch (Exception ex)
                {
                    // A missing or unreadable location only drops its own products; the other
                    // location is still scanned.
                    ex.BreakAndLog();
                }
            return productFolders;
        }
    }
}
