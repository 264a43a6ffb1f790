/*
 * Runs the sticker menu, which adds the chosen sticker image to the collage. A server image asset
 * is first downloaded and copied locally to get a file provider; any other image asset uses its
 * FullSize provider. The sticker is added only when that provider has a full path. The controller
 * is flagged busy throughout, and failures are logged with the asset's thumbnail URL.
 */
using Phototastic.Common.Extensions;
using Phototastic10.Common.Views;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.StorageFiles;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class StickerAdjustmentControl : ServerAssetContainerControlBase
    {
        private readonly CollageController _collageController;

        public StickerAdjustmentControl(CollageController collageController)
            : base(collageController, AssetType.Sticker)
        {
            _collageController = collageController;
        }

        public override void ReplaceAssetContainers()
        {
            ReplaceAssetContainers(Assets.Stickers);
        }

        protected override async void OnSelectedAssetChanged(AssetModel asset)
        {
            try
            {
                _collageController.IsBusy = true;

                FromFolderKeyStorageFileProvider imageFileProvider;

                if (asset is ServerImageAsset serverImageAsset)
                {
                    using (new PerformanceTester("Stickers"))
                    {
                        var fullUri = await serverImageAsset.DownloadUrlAndCopyLocally(_collageController.CollageState);
                        imageFileProvider = fullUri;
                    }
                }
                else
                {
                    // Assets that are not image assets yield null here, which later skips adding a
                    // sticker.
                    imageFileProvider = (asset as ImageAsset)?.FullSize;
                }

                // A missing provider or path silently does nothing: no sticker, no analytics and
                // no error.
                if (imageFileProvider?.FullPath != null)
                {
                    await _collageController.AddNewSticker(imageFileProvider);
                    AppEnvironment.Analytics.LogAssetSelected(AssetType, SelectedAssetContainer?.Name);
                }
            }
            catch (System.Exception e)
            {
                // Only server image assets have a thumbnail URL; for other assets null is logged.
                var assetName = (asset as ServerImageAsset)?.ThumbnailUrl;
                AppEnvironment.Analytics.LogAssetLoadFail(assetName, e);
            }
            finally
            {
                _collageController.IsBusy = false;
            }
        }
    }
}
