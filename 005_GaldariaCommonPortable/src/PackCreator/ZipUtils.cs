using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Storage.Unzip;
using PCLStorage;

namespace PackCreator
{
	/// <summary>
	/// Zip helpers of the pack creator: a zipped collage or design is unpacked into a fresh temporary folder
	/// (the caller copies what it needs and deletes the folder). Unzip refuses entries that would land outside it.
	/// </summary>
	public static class ZipUtils
	{
		public const string TempFolderName = "Temp";

		public static async Task<IFolder> ExtractToTempFolder(IFile zipFile)
		{
			var tempBase = await FileSystem.Current.LocalStorage.CreateFolderAsync(TempFolderName, CreationCollisionOption.OpenIfExists).NoSyncBack();
			var tempFolder = await tempBase.CreateFolderAsync(Guid.NewGuid().ToString("N"), CreationCollisionOption.GenerateUniqueName).NoSyncBack();
			try
			{
				await Unzip.UnzipFile(zipFile, tempFolder).NoSyncBack();
				return tempFolder;
			}
			catch
			{
				await tempFolder.DeleteAsync().NoSyncBack();
				throw;
			}
		}
	}
}
