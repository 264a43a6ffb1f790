/*
 * Lists asset containers, each row holding its own nested grid of colors and gradients. Every bind
 * builds a fresh ColorAndGradientAdapter for the row's container and a grid layout with the
 * configured row count, two by default. When a nested cell is tapped, the outer callback first
 * receives that container. The whole outer list is then rebound, recreating the nested adapters so
 * the new selection's border appears and the old one disappears.
 */
using Phototastic.Common.ProductAssets;
using AndroidX.RecyclerView.Widget;
using System;
using Android.Views;
using System.Collections.ObjectModel;
using Phototastic.Common.Android.Extensions;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class ColorAndGradientContainerAdapter : RecyclerView.Adapter
    {
        private readonly Action<IAssetContainer> _itemClick;
        private readonly ObservableCollection<IAssetContainer> _assetContainer;
        private int _numberOfRows;

        public ColorAndGradientContainerAdapter(ObservableCollection<IAssetContainer> assetContainer, Action<IAssetContainer> itemClick, int numberOfRows = 2)
        {
            _assetContainer = assetContainer;
            _itemClick = itemClick;
            _numberOfRows = numberOfRows;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var id = Resource.Layout.rv_color_and_gradient_container_layout;
            View itemView = LayoutInflater.From(parent.Context).Inflate(id, parent, false);
            var vh = new ColorAndGradientContainerAdapterViewHolder(itemView);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            // Any IAssetContainer that is not an AssetContainerViewModel becomes null from this
            // cast.
            var assetContainerViewModel = _assetContainer[position] as AssetContainerViewModel;
            var vh = viewHolder as ColorAndGradientContainerAdapterViewHolder;

            var adapter = new ColorAndGradientAdapter(assetContainerViewModel, OnClick);

            vh.RecyclerView.SetAdapter(adapter);
            vh.RecyclerView.SetGridLayoutManager(_numberOfRows);
        }

        private void OnClick(AssetContainerViewModel assetContainerViewModel)
        {
            _itemClick(assetContainerViewModel);
            this.NotifyDataSetChanged();
        }

        public override int ItemCount => _assetContainer.Count;
    }
}
