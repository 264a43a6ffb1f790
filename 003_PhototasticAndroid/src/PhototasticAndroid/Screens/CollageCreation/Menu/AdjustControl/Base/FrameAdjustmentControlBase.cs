/*
 * Shared base for frame and stroke menus, wrapping a StrokeSettingsViewModel that holds the chosen
 * brush and stroke width. Selecting an asset turns it into a brush, falling back to a solid color
 * brush, and hands it to the view model. The optional Seek slider is then re-synced: it is enabled
 * only for color or gradient brushes, and its progress is read back from the stroke width ratio.
 * Moving the slider writes the ratio back and asks for a delayed undo checkpoint. Subclasses
 * create Seek, so every helper tolerates it being null.
 */
using System;
using Phototastic.Common.Android.Controls;
using Phototastic.Common.Extensions;
using Phototastic10.Common.Views.CollageCreation.MenuViewModels;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Profiling;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base
{
    public abstract class FrameAdjustmentControlBase : ServerAssetContainerControlBase
    {
        private readonly CollageController _collageController;
        public StrokeSettingsViewModel StrokeSettingsViewModel { get; }
        /// <summary>
        /// Set by subclasses when they build their view; stays null until then.
        /// </summary>
        protected TextWithProgressCustomView Seek;

        protected FrameAdjustmentControlBase(CollageController collageController, AssetType assetType)
            : base(collageController, assetType)
        {
            this._collageController = collageController;

            // ApplyToAllTiles is true only for non-generic types when no tile is selected. For
            // example, AssetType.Frame with SelectedTile null gives true, while the same type with
            // a selected tile gives false.
            this.StrokeSettingsViewModel = new StrokeSettingsViewModel(this._collageController)
            {
                ApplyToAllTiles = assetType != AssetType.GenericFrameAndStroke && this._collageController.SelectedTile == null
            };

            if (assetType == AssetType.GenericFrameAndStroke)
                this.StrokeSettingsViewModel.SetIsCollageStroke();

            // Refresh is async void, so the constructor returns before the view model has
            // refreshed. The slider state is updated once the refresh completes.
            this.Refresh();
        }

        private async void Refresh()
        {
            await this.StrokeSettingsViewModel.Refresh();

            this.UpdateStrokeWidthVisibility();
        }

        protected override async void OnSelectedAssetChanged(AssetModel assetModel)
        {
            try
            {
                this._collageController.IsBusy = true;
                using (new PerformanceTester("Frame"))
                {
                    // A null brush provider becomes a new solid color brush, so SetBrush never
                    // receives null.
                    var brush = await assetModel.GetFullSizeBrushProvider(this._collageController.CollageState) ?? new SerializableSolidColorBrush();
                    await this.StrokeSettingsViewModel.SetBrush(brush);
                }

                // The slider is re-synced only after the new brush is set, because its enabled
                // state depends on the brush type.
                this.UpdateStrokeWidthVisibility();
                this.ReadBackSeekProgress();

                AppEnvironment.AppState.UndoRedoChain.AddCheckPoint(nameof(OnSelectedAssetChanged));
                AppEnvironment.Analytics.LogAssetSelected(this.AssetType, this.SelectedAssetContainer?.Name);
            }
            catch (Exception e)
            {
                var assetName = (assetModel as ServerImageAsset)?.ThumbnailUrl;
                AppEnvironment.Analytics.LogAssetLoadFail(assetName, e);
            }
            finally
            {
                this._collageController.IsBusy = false;
            }
        }

        protected void UpdateStrokeWidthVisibility()
        {
            var brush = this.StrokeSettingsViewModel.StrokeOrFrameBrush;

            if (this.Seek == null)
                return;

            // The slider is enabled for a solid color or gradient brush that is not a folder-key
            // image brush. A null brush or any other brush disables it.
            var byColor = !(brush is SerializableImageBrushFromFolderKey) && (brush is SerializableSolidColorBrush || brush is SerializableGradientBrush);
            this.Seek.SetEnableState(byColor);
        }

        protected void ReadBackSeekProgress()
        {
            if (this.Seek != null)
            {
                // The cast drops any fractional part of the ratio, so 12.7 shows as 12.
                this.Seek.Progress = (int)this.StrokeSettingsViewModel.StrokeWidthRatio;
            }
        }

        protected void Seek_ProgressChanged(int progress)
        {
            this.StrokeSettingsViewModel.StrokeWidthRatio = progress;

            // Unlike asset selection, which adds an immediate checkpoint, each progress change
            // only requests a delayed one.
            AppEnvironment.AppState.UndoRedoChain.AddDelayedCheckPoint(300);
        }
    }
}
