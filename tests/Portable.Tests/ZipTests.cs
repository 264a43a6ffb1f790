/*
 * Checks that a zipped collage is extracted into a temp folder under local storage and that
 * entries whose paths leave that folder are refused. CreateZip writes a small archive to local
 * storage in which each entry holds its own name as text. The extraction test compares file
 * contents. The refusal theory counts the temp folders before and after, to show that a refused
 * archive leaves nothing behind.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using PackCreator;
using PCLStorage;
using Xunit;
using FileAccess = PCLStorage.FileAccess;

namespace Portable.Tests
{
	public class ZipTests
	{
		private static async Task<IFile> CreateZip(string name, params string[] entries)
		{
			var file = await FileSystem.Current.LocalStorage.CreateFileAsync(name, CreationCollisionOption.ReplaceExisting);
			// The using blocks close each entry writer and then the archive, which writes the
			// zip's directory before the file is read back.
			using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite))
			using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
				foreach (var entry in entries)
					using (var writer = new StreamWriter(zip.CreateEntry(entry).Open(), Encoding.UTF8))
						writer.Write("content of " + entry);
			return file;
		}

		[Fact]
		public async Task ZippedCollageIsExtractedIntoAFreshTempFolder()
		{
			var zip = await CreateZip("collage.zip", "state.phototastic", "images/tile1.jpg");

			var folder = await ZipUtils.ExtractToTempFolder(zip);

			Assert.StartsWith(FileSystem.Current.LocalStorage.Path, folder.Path);
			Assert.Equal("content of images/tile1.jpg", File.ReadAllText(Path.Combine(folder.Path, "images", "tile1.jpg")));
			// Only one file sits at the folder's top level, because the other entry lands in the
			// images subfolder.
			Assert.Single(await folder.GetFilesAsync());
		}

		/// <summary>
		/// Relative paths that climb two levels with either separator, plus an absolute path.
		/// </summary>
		[Theory]
		[InlineData("../../escaped.txt")]
		[InlineData(@"..\..\escaped.txt")]
		[InlineData("/tmp/escaped.txt")]
		public async Task EntryEscapingTheTargetFolderIsRefused(string evilEntry)
		{
			var local = FileSystem.Current.LocalStorage;
			var zip = await CreateZip("evil.zip", "state.phototastic", evilEntry);
			// OpenIfExists creates the temp root when it is missing, so the count can be taken
			// even on a first run.
			var tempFolders = Directory.GetDirectories((await local.CreateFolderAsync(ZipUtils.TempFolderName, CreationCollisionOption.OpenIfExists)).Path).Length;

			await Assert.ThrowsAsync<IOException>(() => ZipUtils.ExtractToTempFolder(zip));

			// Two levels up from a folder inside the temp root is local storage itself, which is
			// where a relative escape would write.
			Assert.False(File.Exists(Path.Combine(local.Path, "escaped.txt")));
			Assert.False(File.Exists("/tmp/escaped.txt"));
			// An equal count means a refused archive leaves no partly extracted folder behind.
			Assert.Equal(tempFolders, Directory.GetDirectories(Path.Combine(local.Path, ZipUtils.TempFolderName)).Length);
		}
	}
}
