/*
 * Binds a collection of trending design assets to a RecyclerView, one row per asset, inflated from
 * the design pack asset layout. UpdateData swaps in the collection and redraws every row; until it
 * is called the list reports zero items. Each row shows the asset's thumbnail through
 * ImageLoader.LoadServerDesign and a premium badge whose visibility follows ShowPremiumIcon. A tap
 * travels from the row's view holder to OnClick, which maps the tapped position back to an asset
 * and passes that asset to the callback given to the constructor.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.FancyCollageSelection.ViewHolders;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using Phototastic.Common.Extensions;
using System;
using System.Collections.ObjectModel;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace PhototasticAndroid.Screens.FancyCollageSelection.Adapters
{
    public class NewDesignsAdapter : RecyclerView.Adapter
    {
        private ObservableCollection<TrendingDesignAsset> _newDesigns;
        private readonly Action<TrendingDesignAsset> _onDesignItemClick;
        public NewDesignsAdapter(Action<TrendingDesignAsset> onDesignItemClick)
        {
            _onDesignItemClick = onDesignItemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_layout_design_pack_asset, parent, false);

            var viewHolder = new DesignPackAssetsAdapterViewHolder(itemView, OnClick);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            if (!(viewHolder is DesignPackAssetsAdapterViewHolder holder)) return;

            // The image view's id is overwritten with the row index on every bind, so a recycled
            // holder carries the id of the position it was last bound to.
            holder.DesignPackAssetImageView.Id = position;
            holder.PremiumPackIconImageView.SetVisibility(_newDesigns[position].ShowPremiumIcon());
            SetImage(holder.DesignPackAssetImageView, position);
        }

        private void SetImage(ImageView image, int position)
        {
            ImageLoader.LoadServerDesign(_newDesigns[position].ThumbnailUrl, image);
        }

        public override int ItemCount => _newDesigns?.Count ?? 0;

        private void OnClick(AdapterClickEventArgs args) => _onDesignItemClick?.Invoke(_newDesigns[args.Position]);

        public void UpdateData(ObservableCollection<TrendingDesignAsset> newDesigns)
        {
            _newDesigns = newDesigns;
            NotifyDataSetChanged();
        }
    }
}
