/*
 * Renders each displayed asset of one asset container as a grid cell and records taps as the
 * container's selection. A cell shows either a square canvas drawing of a brush asset's color or
 * gradient content, or a loaded thumbnail for an image asset. The cell whose asset compares == to
 * SelectedAsset gets the selected border. On a tap, SelectedAsset is set before ItemClick receives
 * the container, so listeners already see the new selection.
 */
using System;
using Android.Views;
using Android.Widget;
using Phototastic.Common.ProductAssets;
using Galdaria.Common.Portable.InAppStore.Assets;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.SelectAsset;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Extensions;
using Application = Android.App.Application;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class ColorAndGradientAdapter : RecyclerView.Adapter
    {
        private AssetContainerViewModel _assetContainer;
        public event Action<AssetContainerViewModel> ItemClick;

        public ColorAndGradientAdapter(AssetContainerViewModel assetContainer, Action<AssetContainerViewModel> itemClick)
        {
            _assetContainer = assetContainer;
            ItemClick = itemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            var id = Resource.Layout.rv_color_and_gradient_layout;
            itemView = LayoutInflater.From(parent.Context).Inflate(id, parent, false);
            var vh = new ColorAndGradientAdapterViewHolder(itemView, OnClick);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var vh = viewHolder as ColorAndGradientAdapterViewHolder;
            // Holders are recycled, so the previous asset's preview is removed first; otherwise a
            // reused cell would stack the old and new previews.
            vh.ColorItemSelector.RemoveAllViews();

            if (_assetContainer.DisplayedAssets[position] is BrushProviderAsset)
            {
                var brushProviderAsset = _assetContainer.DisplayedAssets[position] as BrushProviderAsset;

                var squareLayout = new SquareLayoutBasedOnHeight(Application.Context);
                squareLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent);
                squareLayout.CanvasDrawer = new ColorOrGradientAssetCanvasDrawer(brushProviderAsset.Content, 0.0f);

                vh.ColorItemSelector.AddView(squareLayout);
            }
            else if (_assetContainer.DisplayedAssets[position] is ImageAsset)
            {
                var imageAsset = _assetContainer.DisplayedAssets[position] as ImageAsset;

                var imageView = new ImageView(Application.Context);

                imageView.SetViewGroup_MatchParent_Size();

                ImageLoader.Load(imageAsset.ThumbnailPath, imageView);

                vh.ColorItemSelector.AddView(imageView);
            }

            // An asset that is neither a brush nor an image asset leaves the cell empty, but the
            // cell still gets the border when it is the selected one.
            vh.SetStyle(_assetContainer.DisplayedAssets[position] == _assetContainer.SelectedAsset);
        }

        public override int ItemCount => _assetContainer.DisplayedAssets.Count;

        private void OnClick(AdapterClickEventArgs args)
        {
            // This only changes shared container state; this adapter does not redraw itself, so
            // refreshing the highlighted cell is left to the ItemClick listener.
            _assetContainer.SelectedAsset = _assetContainer.DisplayedAssets[args.Position];
            ItemClick?.Invoke(_assetContainer);
        }
    }
}
