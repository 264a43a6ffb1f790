/*
 * Runs the per-tile frame menu on top of FrameAdjustmentControlBase, offering colors including a
 * null entry. GetView builds the size slider wired to Seek_ProgressChanged, syncs its enabled
 * state and progress, and lays out the colors in two rows beside it.
 */
using Android.App;
using Android.Views;
using Phototastic.Common.Android.Controls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Resources;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class TileFrameAdjustmentControl : FrameAdjustmentControlBase
    {
        public TileFrameAdjustmentControl(CollageController collageController)
          : base(collageController, AssetType.Frame)
        {
        }

        public override void ReplaceAssetContainers()
        {
            ReplaceAssetContainers(Assets.ColorsWithNull);
        }

        public override View GetView()
        {
            // Seek must be assigned before the two sync calls below, which do nothing while it is
            // null.
            Seek = new TextWithProgressCustomView(Application.Context)
            {
                OnProgressChanged = Seek_ProgressChanged,
                TextView = { Text = AppResources.Size }
            };

            UpdateStrokeWidthVisibility();
            ReadBackSeekProgress();

            var rootView = GetColorViewWithSeekbar(AssetContainers, Seek, numberOfRows: 2);

            return rootView;
        }
    }
}
