/*
 * Runs the background menu, where the user picks a background for the whole collage from server
 * images, a gallery entry or plain colors and gradients. ReplaceAssetContainers first loads the
 * server background list, then adds two fake entries. Selecting an asset loads its full-size brush
 * and applies it as the collage background. It then records an undo checkpoint and logs the
 * choice. While this runs the controller is flagged busy, and load failures are logged rather than
 * thrown.
 */
using System;
using System.Collections.ObjectModel;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Extensions;
using Phototastic.Common.ProductAssets;
using Phototastic10.Common.Views;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Profiling;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class BackgroundAdjustmentControl : ServerAssetContainerControlBase
    {
        private readonly CollageController _collageController;

        /// <summary>
        /// The default selected position 1 is the same index passed to AddFakeColorAssetContainers
        /// below.
        /// </summary>
        public BackgroundAdjustmentControl(CollageController collageController)
            : base(collageController, AssetType.Background, defaultSelectedAssetContainerPosition: 1)
        {
            _collageController = collageController;
        }

        public override void ReplaceAssetContainers()
        {
            ReplaceAssetContainers(Assets.Backgrounds);
            // The fake entries are added only after the server list is replaced. The camera entry
            // sits at index 0 and opens the gallery instead of applying an asset.
            AddFakeCameraAssetContainers(0, OpenGalleryForBackground);

            // Colors are copied first and gradients appended after, so the combined container
            // lists all colors ahead of gradients.
            var colorAssetContainers = new ObservableCollection<IAssetContainer>(Assets.Colors);
            colorAssetContainers.AddRange(Assets.Gradients);
            AddFakeColorAssetContainers(1, colorAssetContainers);
        }

        protected override async void OnSelectedAssetChanged(AssetModel assetModel)
        {
            try
            {
                // With no controller nothing happens at all, not even the busy flag.
                if (_collageController != null)
                {
                    _collageController.IsBusy = true;
                    using (new PerformanceTester("Background"))
                    {
                        await _collageController.CollageShape.SetCollageBackgroundBrush(await assetModel.GetFullSizeBrushProvider(_collageController.CollageState), AssetOrigin.PhototasticServer);
                    }

                    // Reached only when the brush was applied without an exception, so a failed
                    // load adds no checkpoint and logs no selection.
                    Phototastic.Common.Environment.CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint("OnSelectedAssetChanged");
                    AppEnvironment.Analytics.LogAssetSelected(AssetType.Background, SelectedAssetContainer?.Name);
                }
            }
            catch (Exception e)
            {
                // Only server image assets have a thumbnail URL; for any other asset null is
                // logged as the name.
                var assetName = (assetModel as ServerImageAsset)?.ThumbnailUrl;
                Phototastic.Common.Environment.CommonAppEnvironment.Current.Analytics.LogAssetLoadFail(assetName, e);
            }
            finally
            {
                if (_collageController != null)
                {
                    _collageController.IsBusy = false;
                }
            }
        }
    }
}
