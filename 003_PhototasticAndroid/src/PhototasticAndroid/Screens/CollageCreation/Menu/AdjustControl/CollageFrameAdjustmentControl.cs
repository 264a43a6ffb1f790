/*
 * Adjusts the collage frame. The frame choices are the collage frame assets, and the colour
 * choices come from the colour list that includes a null entry. The colour view gets a "Size"
 * slider, which works through the base class's progress handler.
 */
using System.Collections.ObjectModel;
using Android.Views;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Resources;
using Phototastic.Common.ProductAssets;
using Phototastic.Common.Android.Controls;
using Android.App;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class CollageFrameAdjustmentControl : FrameAdjustmentControlBase
    {
        #region ### Construction ###

        public CollageFrameAdjustmentControl(CollageController collageController) :
            base(collageController, AssetType.GenericFrameAndStroke)
        {
        }

        #endregion

        #region ### Overriden methods ###

        public override void ReplaceAssetContainers()
        {
            ReplaceAssetContainers(Assets.CollageFrames);

            // Copies the colour assets into a new collection, so the helper gets a list of its
            // own.
            var source = new ObservableCollection<Phototastic.Common.ProductAssets.IAssetContainer>(Assets.ColorsWithNull);
            AddFakeColorAssetContainers(0 ,source);
        }

        public override View GetColorAssetsView(int numberOfRows = 2)
        {
            // A new slider is made on every call, with its handler set at the same time it is
            // built.
            Seek = new TextWithProgressCustomView(Application.Context) { OnProgressChanged = Seek_ProgressChanged };
            Seek.TextView.Text = AppResources.Size;

            // The stored progress is read back and the visibility is set before the slider is
            // placed into the combined colour view.
            ReadBackSeekProgress();
            UpdateStrokeWidthVisibility();
            var view = GetColorViewWithSeekbar(ColorAssetContainers, Seek, 1);
            return view;
        }

        #endregion
    }
}
