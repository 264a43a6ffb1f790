/*
 * Downloads an image asset into a local cache file and can copy that file into a collage. The
 * cache file is named from the URL path and placed in a folder chosen by asset type. A file that
 * already exists and is non-empty is reused without a network check. Failed downloads return null
 * after showing a no-internet message or logging the exception, and the partial file is deleted in
 * the second case.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PCLStorage;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.StorageFolders;

namespace Phototastic.Common.Extensions
{
    public static class ImageAssetExtensions
    {
        /// <summary>
        /// Returns null when the download fails; otherwise returns the provider produced by copying
        /// the cached file into the collage state.
        /// </summary>
        public static async Task<FromFolderKeyStorageFileProvider> DownloadUrlAndCopyLocally(
            this ImageAsset asset,
            CollageState collageState)
        {
            var file = await DownloadIntoCacheFile(asset);

            if (file == null)
            {
                return null;
            }

            var result = await collageState.CopyLocally(file);
            return result;
        }

        
        public static async Task<IFile> DownloadIntoCacheFile(this ImageAsset imageAsset)
        {
            var filePath = new Uri(imageAsset.AssetDownloadUrl);
            var folder = await GetFolder(imageAsset);
            var (file, wasCached) = await GetCacheFile(imageAsset.AssetDownloadUrl, folder);
            
            // here we need to check if file is cached. If not we have to download it first
            if (wasCached && new FileInfo(file.Path).Length > 0)
            {
                return file;
            }

            try
            {
                var networkAvailabilityChecker = CommonAppEnvironment.Current.NetworkAvailabilityChecker;
                
                // Checks the network before writing any data. An unavailable network raises
                // NetworkNotAvailableException, which leaves the file empty.
                await networkAvailabilityChecker.CheckNetworkAvailabilityAsync();

                await file.DownloadSource(filePath);
            }
            catch (NetworkNotAvailableException)
            {
                await CommonAppEnvironment.Current.UserMessageService.ShowNoInternetAvailableMessage();
                return null;
            }
            catch (Exception e)
            {
                CommonAppEnvironment.Current.Analytics.LogHandledException(e, nameof(DownloadIntoCacheFile));

                if (file != null)
                {
                    // Deletes the partly written file so a later call does not return it as a
                    // cached hit.
                    await file.DeleteAsync();
                }
                return null;
            }

            return file;
        }

        /// <summary>
        /// Design assets are cached in the collage store folder, and all other assets in an
        /// AssetCache folder under app local storage. Any failure is logged and returns null.
        /// </summary>
        private static async Task<IFolder> GetFolder(ImageAsset imageAsset)
        {
            try
            {
                // designs are loaded from the collage store
                if (imageAsset is DesignAsset)
                {
                    return await FolderRegistry.Current.GetFolder(KnownLocation.CollageStore);
                }

                var assetCachefolder = await CommonAppEnvironment.Current
                    .AppLocalFolder
                    .CreateFolderAsync("AssetCache", CreationCollisionOption.OpenIfExists);

                return assetCachefolder;
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e);
            }

            return null;
        }

        private static async Task<Tuple<IFile, bool>> GetCacheFile(string url, IFolder folder)
        {
            var uri = new Uri(url);
            var fi = new FileInfo(uri.AbsolutePath);

            try
            {
                // An existing file is returned as cached. If GetFileAsync throws, a new empty file
                // is created, replacing any file with that name, and it is returned as not cached.
                var file = await folder.GetFileAsync(fi.Name);
                return new Tuple<IFile,bool>(file, true);
            }
            catch (Exception)
            {
                var file = await folder.CreateFileAsync(
                    fi.Name,
                    CreationCollisionOption.ReplaceExisting);

                return new Tuple<IFile,bool>(file, false);
            }
        }
    }
}
