/*
 * Loads an installed product pack from its folder. It finds the .ptpack descriptor and the
 * .installed flag by file-name suffix, protobuf-deserializes the descriptor, and maps the pack's
 * folder key to the descriptor's directory. It then checks that the pack id matches both the
 * folder name and the flag's text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.StorageFolders;
using PCLStorage;
using System.IO;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class ProductPackLoader : IProductPackLoader
	{
		public static string ProductPackFileExtension { get { return ".ptpack"; } }
		public static string ProductInstalledFlagFileName { get { return ".installed"; } }

		public async Task<IProductPackLoadResult> LoadProductFromFolder(IFolder productFolder)
		{
			var items = await productFolder.GetFilesAsync().NoSyncBack();

			// The first match wins if several files share a suffix.
			IFile packDescriptionFile = items.FirstOrDefault(f => f.Name.EndsWith(ProductPackFileExtension));
			IFile installedFlag = items.FirstOrDefault(f => f.Name.EndsWith(ProductInstalledFlagFileName));

			if (packDescriptionFile == null)
				throw new Exception("No product file found in: " + productFolder.Path);

			// A folder without the flag is deleted before throwing, so later loads will not find
			// it again.
			if (installedFlag == null)
			{
                await productFolder.DeleteAsync();
                throw new Exception("No product .installed flag file found in: " + productFolder.Path);
			}

			var idFromInstalledFlag = await installedFlag.ReadAllTextAsync ();
            var bytes = await packDescriptionFile.ReadAllBytes();

			using (new PerformanceTester("===> Deserialize"))
			{                
                var productPack = Protobuf.Deserialize<ProductPackModel>(bytes);

                var dir = Path.GetDirectoryName(packDescriptionFile.Path);

				// Unregistering first clears any earlier mapping for this key before the new
				// directory is registered.
				FolderRegistry.Current.UnRegister(productPack.FolderKey);

                FolderRegistry.Current.Register(productPack.FolderKey, dir);

                // The id must match exactly, so, for example, trailing whitespace in the flag file
                // counts as a mismatch.
                if (productPack.ProductId != productFolder.Name || productPack.ProductId != idFromInstalledFlag )
					throw new Exception("Product id mismatch, id:" + productPack.ProductId + " folder:" + productFolder.Name + " installFlag: " + idFromInstalledFlag);

				return new ProductPackLoadResult(productPack, productFolder.Name);
			}
		}
    }
}
