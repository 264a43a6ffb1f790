/*
 * Extracts a zip archive into a PCLStorage folder, from a file opened for reading or from any
 * stream. Each entry is first checked by LeavesOutputFolder and rejected with IOException if its
 * name is rooted, contains a '..' segment or a ':'. Names ending in '/' become folders; other
 * entries become files, with their parent folder created first when it does not exist yet.
 */
using System;
using Galdaria.Common.Portable.Extensions;
using System.Threading.Tasks;
using System.IO.Compression;
using System.IO;
using PCLStorage;

namespace Galdaria.Common.Portable.Storage.Unzip
{
	public class Unzip
	{
		public static async Task UnzipFile(IFile file, IFolder outputFolder)
		{
			using (var istream = await file.OpenAsync(PCLStorage.FileAccess.Read))
				await UnzipStream(istream, outputFolder);
		}
		
		public static async Task UnzipStream(Stream istream, IFolder outputFolder)
		{
			using (var zip = new ZipArchive(istream))
				foreach (var entry in zip.Entries)
				{
					// Extraction stops at the first rejected entry, and entries already written
					// stay in the output folder.
					if (LeavesOutputFolder(entry.FullName))
						throw new IOException("Zip entry '" + entry.FullName + "' would be extracted outside of the output folder.");

					using (var stream = entry.Open())
					{
						if (entry.FullName.EndsWith("/"))
						{
							var folderName = entry.FullName.Substring(0, entry.FullName.Length - 1).ToPlatformPathSeparator();
							await outputFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists).NoSyncBack();
						}
						else
						{
							// Zip names use '/', so they are switched to backslashes and then
							// passed through ToPlatformPathSeparator before use as a path.
							var fileName = entry.FullName.Replace("/", @"\").ToPlatformPathSeparator();
							var folderName = Path.GetDirectoryName(fileName);

							// A top-level name such as a.txt yields an empty folder part and skips
							// folder creation.
							if (!string.IsNullOrWhiteSpace(folderName) && !await outputFolder.FolderExists(folderName))
							{
								await outputFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists).NoSyncBack();
							}
							var file = await outputFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting).NoSyncBack();
							using (var ostream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite).NoSyncBack())
								await stream.CopyToAsync(ostream).NoSyncBack();
						}
					}
				}


		}

		private static bool LeavesOutputFolder(string entryName)
		{
			// The name is tested both as stored and in platform-separator form, so a leading slash
			// in either style counts as rooted.
			if (Path.IsPathRooted(entryName) || Path.IsPathRooted(entryName.Replace("/", @"\").ToPlatformPathSeparator()))
				return true;
			foreach (var segment in entryName.Split('/', '\\'))
			{
				// Example: "img/../../x" has a ".." segment and is rejected; a segment such as
				// "C:x" is rejected for its ':'.
				if (segment == ".." || segment.Contains(":"))
					return true;
			}
			return false;
		}
	}
}
