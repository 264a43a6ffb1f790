using System;
using System.IO;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.StorageFolders;
using Xunit;

namespace Portable.Tests
{
	public class FolderRegistryTests
	{
		[Fact]
		public void KnownLocationResolvesToItsRegisteredFolderAndOneWithoutAKeyIsRefused()
		{
			var registry = new FolderRegistry();
			registry.Register(KnownLocation.ApplicationPackage, "/device/package/");
			// The trailing separator is dropped when the folder is stored.
			Assert.Equal("/device/package", registry.GetFolderName(KnownLocation.ApplicationPackage));

			// TempFolder is a location the registry refuses to register.
			Assert.Throws<ArgumentOutOfRangeException>(() => registry.Register(KnownLocation.TempFolder, "/device/temp"));
		}

		[Fact]
		public void FileUnderARegisteredFolderIsStoredByKeyAndResolvesBack()
		{
			var registry = FolderRegistry.Current = new FolderRegistry();
			registry.Register(KnownLocation.CollageStore, "/device/MyCollages");

			// The path lies under the CollageStore folder, so the provider carries that location's
			// key and keeps the full path.
			var provider = registry.TryGetStorageFileProvider("/device/MyCollages/abc/tile1.jpg");

			Assert.Equal(FolderRegistry.GetKeyName(KnownLocation.CollageStore), provider.Key);
			Assert.Equal("/device/MyCollages/abc/tile1.jpg", provider.FullPath);
		}

		[Fact]
		public void UnregisteredLocationIsReported()
		{
			// A fresh registry has nothing registered, so the lookup throws rather than returning
			// null.
			Assert.Throws<FolderNameRegistryException>(() => new FolderRegistry().GetFolderName(KnownLocation.InstalledProductsFolder));
		}
	}
}
