/*
 * Runs the tile shape menu, which applies a mask shape from the server to the selected tile. Each
 * container opens a recycler whose adapter reports taps to CheckPurchaseAndApplySelectedAsset.
 * That method checks whether the asset's position in its container is locked and either opens the
 * purchase page or applies the asset. Applying loads an SVG document only for URLs ending in
 * ".svg", converts it to a simple model, and passes it to the tile. It then adds an undo
 * checkpoint, or on failure logs the URL and shows an error message.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Bravador.SvgForXaml.Interfaces;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Environment;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.Storage;
using Galdaria.Common.Portable.Imaging.Svg.Proto;
using Galdaria.SvgParser.Extensions;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class TileShapeAdjustmentControl : ServerAssetContainerControlBase
    {
        /// <summary>
        /// Replaced by a new adapter each time a container view is built.
        /// </summary>
        private TileMaskAdapter _adapter;
        private readonly CollageController _collageController;

        public TileShapeAdjustmentControl(CollageController collageController)
            : base(collageController, AssetType.TileMask)
        {
            _collageController = collageController;
        }

        public override void ReplaceAssetContainers()
        {
            ReplaceAssetContainers(Assets.TileMasks);
        }

        protected override View GetSelectedContainerView(int position)
        {
            // With no containers, no recycler is created and null is returned.
            if (!AssetContainers.Any())
                return null;

            // Reassigning the base recycler means CheckPurchaseAndApplySelectedAsset scrolls the
            // most recently built one.
            AssetRecyclerView = new RecyclerView(Application.Context);
            AssetRecyclerView.SetAssetRecyclerView();

            // The as cast gives null for any container that is not an AssetContainerViewModel.
            var assetContainerViewModel = AssetContainers[position] as AssetContainerViewModel;
            _adapter = new TileMaskAdapter(CheckPurchaseAndApplySelectedAsset, assetContainerViewModel);
            AssetRecyclerView.SetAdapter(_adapter);

            return AssetRecyclerView;
        }

        protected void CheckPurchaseAndApplySelectedAsset(AssetContainerViewModel assetContainerViewModel, int position)
        {
            // The container is marked selected before the purchase check, so
            // OnSelectedAssetChanged logs its name.
            SelectedAssetContainer = assetContainerViewModel;
            AssetRecyclerView.ScrollIfMoreItemsToShowFromSelectedItem(position);

            // The lock depends on the asset's index inside its container. For example, the fourth
            // asset passes 3. An asset not found in ServerAssets passes -1.
            var indexOfSelectedAssetInAssetContainer = assetContainerViewModel.ServerAssets.IndexOf(assetContainerViewModel.SelectedAsset);
            var needsPurchase = AppEnvironment.PurchaseHelper.ShouldShowLockForAssets(indexOfSelectedAssetInAssetContainer);
            var isPurchasedInOldVersion = assetContainerViewModel.IsPurchasedInOldVersion;

            // A purchase flagged from an old version overrides the lock.
            if (needsPurchase && !isPurchasedInOldVersion)
            {
                var purchaseProductPageArguments = new PurchaseProductPageArguments(PurchaseProductOriginPage.TileMask);
                AppEnvironment.NavigationService.NavigateTo(NavigationPageType.PurchaseProductPage, purchaseProductPageArguments);
                // On the purchase path the menu closes and the asset is not applied.
                _collageController.Menu.CloseAnyOpenMenu();
            }
            else
            {
                OnSelectedAssetChanged(assetContainerViewModel.SelectedAsset);
            }
        }

        protected override async void OnSelectedAssetChanged(AssetModel assetModel)
        {
            // Non-server assets are ignored before the busy flag is set.
            if (!(assetModel is ServerImageAsset serverImageAsset))
                return;

            // Read before the try block so the catch can log it.
            var assetUrl = serverImageAsset.AssetDownloadUrl;

            try
            {
                _collageController.IsBusy = true;
                var tile = _collageController.CollageShape.SelectedTile;

                // Without a selected tile nothing changes and no checkpoint is added, though busy
                // is still toggled.
                if (tile != null)
                {
                    SvgModel model = null;

                    // The match is case-sensitive, and a null URL is treated as non-SVG. In both
                    // cases the model stays null.
                    if (assetUrl?.EndsWith(".svg") ?? false)
                    {
                        using (new PerformanceTester("TileShape"))
                        {
                            // A direct cast, so a provider of another type throws here and reaches
                            // the catch below.
                            var brushProvider = (SvgBrushProvider)await serverImageAsset.GetFullSizeBrushProvider(_collageController.CollageState);
                            model = (await brushProvider.GetSvgDocument()).ConvertToSimpleSvgModel();
                        }
                    }

                    await tile.SetFrameAndShape(null, model);

                    AppEnvironment.AppState.UndoRedoChain.AddCheckPoint("OnSelectedAssetChanged");
                    AppEnvironment.Analytics.LogAssetSelected(AssetType, SelectedAssetContainer?.Name);
                }
            }
            catch (Exception e)
            {
                AppEnvironment.Analytics.LogAssetLoadFail(assetUrl, e);
                // The message is awaited inside the catch, so busy stays set until it completes
                // and the finally block runs.
                await AppEnvironment.UserMessageService.ShowSomethingWentWrong("Sorry, but something went wrong :(");
            }
            finally
            {
                _collageController.IsBusy = false;
            }
        }
    }
}
