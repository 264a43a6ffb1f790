/*
 * Runs the size menu, which changes the collage aspect ratio. Each container is a fake entry named
 * after a key in AspectRatioLists.AspectLists, with a thumbnail drawable derived from that name.
 * Opening a container shows a recycler of that list's aspect ratios, and picking one sets the
 * collage aspect through the controller. GetView swaps the whole menu for a notice when a rotated
 * tile is combined with a stroke brush that isn't a solid color.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.Extensions;
using Phototastic.Common.ProductAssets;
using Phototastic10.Common.Views;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.AspectRatioControl;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Brushes.Color;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    class SizeAdjustmentControl : AssetContainerControlBase
    {
        public SizeAdjustmentControl(CollageController collageController)
            : base(collageController, 0, true)
        {
        }

        public override View GetView()
        {
            var collageState = CollageController.CollageState;
            // Rotation is truncated to int, so 0.5 counts as unrotated and 1.2 as rotated. A null
            // stroke brush is not a solid color brush, so any rotated tile with no stroke brush
            // also blocks resizing.
            if (collageState.TileStates.Any(p => (int)p.ShapeBounds.Rotation != 0) && !(collageState.StrokeBrush is SerializableSolidColorBrush))
            {
                return GetViewForResizeNotAvailable();
            }

            // With a null root, the attach flag has no effect, and the inflated layout itself is
            // returned.
            var rootView = (ViewGroup)LayoutInflater.Inflate(Resource.Layout.asset_container_control, null, true);
            AddAssetContainerView(rootView);

            return rootView;
        }

        /// <summary>
        /// Builds the notice in code: centered blue text at the medium text size, filling its
        /// parent.
        /// </summary>
        static View GetViewForResizeNotAvailable()
        {
            var tv = new TextView(Application.Context)
            {
                Text = "Resizing is not available for this design",
                Gravity = GravityFlags.Center
            };
            tv.SetTextColor(AndroidHelper.GetColor(Resource.Color.appblue));
            tv.SetTextSize(Android.Util.ComplexUnitType.Px, AndroidHelper.GetDimensionPixelSize(Resource.Dimension.medium_text_size));
            tv.SetViewGroup_MatchParent_Size();
            return tv;
        }

        protected override View GetSelectedContainerView(int position)
        {
            var assetRecyclerView = new RecyclerView(Application.Context);
            assetRecyclerView.SetAssetRecyclerView();

            // The adapter gets the list stored at this position. The as cast yields null if that
            // entry is not a List<AspectRatio>. Picking a ratio calls OnSelectedAssetChanged
            // below.
            var adapter = new ChooseAspectViewAdapter(AspectRatioLists.AspectLists[position] as List<AspectRatio>, OnSelectedAssetChanged);
            assetRecyclerView.SetAdapter(adapter);
            return assetRecyclerView;
        }

        public override void ReplaceAssetContainers()
        {
            // OfType keeps only string keys, so any non-string key gets no container.
            var aspectListNames = AspectRatioLists.AspectLists.Keys.OfType<string>().ToList();
            var aspectStyles = new ObservableCollection<IAssetContainer>();

            foreach (var aspectListName in aspectListNames)
            {
                // The containers carry only a name and thumbnail; the ratios themselves are looked
                // up in GetSelectedContainerView.
                aspectStyles.Add(new FakeAssetContainerViewModel
                {
                    Name = aspectListName,
                    ThumbnailUrl = AspectRatioExtensions.GetAspectDrawableString(aspectListName)
                });
            }

            ReplaceAssetContainers(aspectStyles);
        }

        public void OnSelectedAssetChanged(AspectRatio aspectRatio)
        {
            // GetAspect's result is narrowed to float before it reaches the controller.
            var aspectRatioValue = (float)aspectRatio.GetAspect();

            CollageController.SetCollageAspect(aspectRatioValue);
        }      
    }
}
