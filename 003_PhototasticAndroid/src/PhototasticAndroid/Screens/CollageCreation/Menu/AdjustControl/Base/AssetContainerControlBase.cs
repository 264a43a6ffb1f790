/*
 * Base class for adjustment controls whose view begins with a strip for choosing an asset
 * container. The constructor fills AssetContainers through the subclass's ReplaceAssetContainers
 * override. GetView inflates the control layout and inserts an AssetContainerView as its first
 * child. That view is set up with the same collection, the default selected position, the tag
 * thumbnail flag, and GetSelectedContainerView as the way to build content for a given position.
 */
using System.Collections.ObjectModel;
using Android.Views;
using Android.Widget;
using Android.App;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.Android.Helpers;
using Phototastic.Common.Environment;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Screens.CollageCreation;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common;
using PhototasticAndroid.Controls;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base
{
    public abstract class AssetContainerControlBase : AdjustmentControlBase
    {
        /// <summary>
        /// This field is set only by GetView, so it is null before the view is first built.
        /// </summary>
        protected ViewGroup ControlView;

        public ObservableCollection<IAssetContainer> AssetContainers { get; set; }
        public ObservableCollection<IAssetContainer> ColorAssetContainers { get; set; }


        public IAssetContainer SelectedAssetContainer { get; set; }

        public CommonAppEnvironment AppEnvironment => CommonAppEnvironment.Current;

        private readonly int _defaultSelectedAssetContainerPosition;
        private readonly bool _showTagThumbnail;

        protected AssetContainerControlBase(CollageController collageController, int defaultSelectedAssetContainerPosition = 0,bool showTagThumbnail=true) : base(collageController)
        {
            // The collection is created before ReplaceAssetContainers runs, so overrides can add
            // to it.
            AssetContainers = new ObservableCollection<IAssetContainer>();
            _defaultSelectedAssetContainerPosition = defaultSelectedAssetContainerPosition;
            _showTagThumbnail = showTagThumbnail;
            // This virtual call runs the override before the derived class's constructor body. The
            // override can rely only on derived fields set by initializers and on the two fields
            // set just above.
            ReplaceAssetContainers();
        }

        public override View GetView()
        {
            // With a null root, the attach flag has no effect and the inflater does not apply the
            // root's XML layout parameters.
            ControlView = (ViewGroup)LayoutInflater.Inflate(Resource.Layout.ChooseAssetView, null, true);
            AddAssetContainerView(ControlView);
            return ControlView;
        }

        public abstract void ReplaceAssetContainers();
        protected abstract View GetSelectedContainerView(int position);

        protected void ReplaceAssetContainers(System.Collections.Generic.IEnumerable<IAssetContainer> assetContainerViewModels)
        {
            // The same collection is cleared and refilled instead of replaced, so anything holding
            // the reference sees the new entries. Null entries are skipped.
            AssetContainers.Clear();
            foreach (var assetContainerViewModel in assetContainerViewModels)
            {
                if (assetContainerViewModel != null)
                {
                    var assetContainer = assetContainerViewModel;
                    AssetContainers.Add(assetContainer);
                }
            }
        }
        protected void AddAssetContainerView(ViewGroup view)
        {
            // Full width, zero height and weight 1 make the strip take the leftover height in a
            // vertical LinearLayout.
            LinearLayout.LayoutParams assetContainerLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 1f);
            var assetContainerView = new AssetContainerView(Application.Context) { LayoutParameters = assetContainerLayoutParams };
            var assetContainerViewCustomizer = new AssetContainerViewCustomizer();
            assetContainerViewCustomizer.CustomizeAppearance(assetContainerView, AssetContainers, GetSelectedContainerView, _defaultSelectedAssetContainerPosition, _showTagThumbnail);
            // Index 0 places the strip before all children the inflated layout already has.
            view.AddView(assetContainerView, 0, assetContainerLayoutParams);
        }
    }
}
