using System.Threading.Tasks;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.StorageFiles;
using Phototastic.Common.Extensions;

// in the namespace that its callers (the app's adjustment controls and dialogs) import
namespace PhototasticAndroid.Extensions
{
    public static class AssetModelExtensions
    {
        /// <summary>
        /// The brush an asset puts into the collage: a colour or gradient as it is; an image or SVG from its file,
        /// which is first copied into the collage's folder (a server asset is downloaded first).
        /// Null for the "no content" asset, or when the file can't be had.
        /// </summary>
        public static async Task<IBrushProvider> GetFullSizeBrushProvider(this AssetModel asset, CollageState collageState)
        {
            switch (asset)
            {
                case BrushProviderAsset brushProviderAsset:
                    return brushProviderAsset.Content;
                case ServerImageAsset serverImageAsset:
                    if (serverImageAsset.AssetDownloadUrl == null) return null;
                    return await GetBrushProvider(await serverImageAsset.DownloadUrlAndCopyLocally(collageState).NoSyncBack()).NoSyncBack();
                case ImageAsset imageAsset:
                    if (imageAsset.FullSize == null) return null;
                    var file = await imageAsset.FullSize.GetFile().NoSyncBack();
                    return await GetBrushProvider(await collageState.CopyLocally(file).NoSyncBack()).NoSyncBack();
                case TileMaskAsset tileMaskAsset:
                    if (tileMaskAsset.Mask == null) return null;
                    var maskFile = await tileMaskAsset.Mask.GetFile().NoSyncBack();
                    return await GetBrushProvider(await collageState.CopyLocally(maskFile).NoSyncBack()).NoSyncBack();
                default:
                    return null;
            }
        }

        private static async Task<IBrushProvider> GetBrushProvider(FromFolderKeyStorageFileProvider fileProvider)
        {
            return fileProvider == null ? null : await fileProvider.GetBrushProvider().NoSyncBack();
        }
    }
}
