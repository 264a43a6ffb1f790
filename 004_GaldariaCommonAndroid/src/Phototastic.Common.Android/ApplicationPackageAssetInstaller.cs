/*
 * Copies the files in the APK's ApplicationPackage asset folder into the app's ApplicationPackage
 * storage folder, and only does so when the version recorded in that folder differs from 4. Each
 * asset overwrites any existing file with the same name.
 */
using System.Threading.Tasks;
using Android.App;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.StorageFolders;
using Galdaria.Common.Platform.Assets;

namespace Phototastic.Common.Android
{
    public static class ApplicationPackageAssetInstaller
    {
        public static async Task Install()
        {
            var appPackage = await FolderRegistry.Current.GetFolder(KnownLocation.ApplicationPackage);
            var version = await AssetsInstaller.GetInstalledVersion(appPackage);
            // Any recorded value other than 4 triggers a full copy, whether it is older, newer or
            // absent.
            if (version != 4) 
            {
                var assetFiles = Application.Context.Assets.List("ApplicationPackage");

                foreach (var assetFile in assetFiles)
                {
                    // The asset list holds names relative to the folder, so the folder prefix is
                    // added back before opening each file.
                    using (var stream = Application.Context.Assets.Open("ApplicationPackage/" + assetFile))
                    using (var oStream = await (await appPackage.CreateFileAsync(assetFile, CreationCollisionOption.ReplaceExisting))
                        .OpenAsync(FileAccess.ReadAndWrite))
                    {
                        await stream.CopyToAsync(oStream).NoSyncBack();
                        oStream.Close();
                    }
                }

                // The version is written only after every file has been copied, so a run that
                // fails partway copies everything again next time.
                await AssetsInstaller.WriteVersionFile(appPackage, 4);
            }
        }
    }
}
