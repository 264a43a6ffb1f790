/*
 * Installs a versioned asset pack, shipped as a zip among the Android app's assets, into a named
 * subfolder of the given folder. Install takes the folder name and version from the zip file name
 * and checks that the zip is present. It deletes an existing folder whose recorded version
 * differs, and skips unzipping when that folder already holds the version marker file. After a
 * successful unzip it writes the marker and calls ProductInstaller.SetInstalled. The marker file
 * is the only state shared with later runs, and GetInstalledVersion reads it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Storage.Unzip;
using PCLStorage;
using Android.App;
using Phototastic.Common.InAppPurchasing;
using Galdaria.Common.Platform.DebugLog;
namespace Galdaria.Common.Platform.Assets
{
    public class AssetsInstaller : ILoggable
	{
        private const string VersionFlagFileName = ".asset_version";

        public async Task<bool> Install(string zipFileName, IFolder installationFolder)
        {
            // The name is split on "_v". For example, "stickers_v3.zip" becomes "stickers_v3" and
            // then ["stickers", "3"], which gives folder "stickers" and version 3. A name with no
            // "_v", or with more than one, gives a different piece count, which only the Dbg check
            // reports.
            var pieces = Path.GetFileNameWithoutExtension(zipFileName).Split(new[] { "_v" }, StringSplitOptions.RemoveEmptyEntries);
            Dbg.IsTrue(pieces.Length == 2, "Install");
           
            var targetFolderName = pieces[0];
            var version = StringToVersion(pieces[1]);
            Dbg.IsNotNull(version, "Install");

            // Null when no subfolder has that name yet; the uninstall step below then does
            // nothing.
            var existingFolder = (await installationFolder.GetFoldersAsync()).FirstOrDefault(f => f.Name == targetFolderName);

            // Lists only the names at the root of the app's assets, so the zip must sit there.
            var assets = Application.Context.Assets.List("");
            if (!assets.Contains(zipFileName))
            {
                throw new FileNotFoundException(zipFileName);
            }

            //check version issues
            await UninstallOldVersionIfNewer(existingFolder, version.Value);

            // create new folder
            var packFolder = await installationFolder.CreateFolderAsync(targetFolderName, CreationCollisionOption.OpenIfExists).NoSyncBack();

            //Check if we have version to avoid unzipping
            var existing = await packFolder.FileExists(VersionFlagFileName).NoSyncBack();

            // By this point any folder with a different or unreadable version has been deleted. A
            // marker still present therefore means the same version is already installed, and the
            // method reports false without unzipping.
            if (existing)
            {
                return false;
            }

            // open zip stream
            using (var sr = Application.Context.Assets.Open(zipFileName))
            {
                // unzip
                await Unzip.UnzipStream(sr, packFolder);
            }
            // save version file indicating our success
            await WriteVersionFile(packFolder, version);
            // Runs only after the unzip and the marker write have both completed without throwing.
            await ProductInstaller.SetInstalled(packFolder, targetFolderName);
            return true;
        }

        public static async Task WriteVersionFile(IFolder packFolder, int? version)
        {
            await (await packFolder.CreateFileAsync(VersionFlagFileName, CreationCollisionOption.ReplaceExisting).NoSyncBack()).WriteAllTextAsync(version.ToString());
        }

        public static async Task<int?> GetInstalledVersion(IFolder folder)
        {
            try
            {
                // A missing file or a read failure throws, and the catch below turns that into
                // null.
                var text = await (await folder.GetFileAsync(VersionFlagFileName)).ReadAllTextAsync();

                return string.IsNullOrWhiteSpace(text) ? default(int?) : StringToVersion(text);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static async Task UninstallOldVersionIfNewer(IFolder existingFolder, int versionToInstall)
        {
            // A missing, blank or non-numeric marker yields null, and null never equals the
            // requested version. So such a folder is deleted too, not only one with a different
            // number. Failures while deleting are logged, not thrown.
            if (existingFolder != null && await GetInstalledVersion(existingFolder) != versionToInstall)
            {
                await RunFailSafe.RunAndLogException(() => existingFolder.DeleteAsync());
            }
        }

        protected static int? StringToVersion(string versionInt)
        {
            int version;

            // Returns null for any text int.TryParse rejects, such as "3a" or "".
            return int.TryParse(versionInt, out version) ? version : default(int?);
        }
    }
}
