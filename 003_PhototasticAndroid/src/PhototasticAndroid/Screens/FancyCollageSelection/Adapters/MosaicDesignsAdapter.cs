/*
 * Adapter for trending design thumbnails. Data arrives only through UpdateData, which swaps the
 * collection and refreshes the list; before that ItemCount is 0, so nothing is bound. Binding
 * stores the position on the image view, sets the premium icon's visibility and loads the
 * thumbnail from its URL. Holder clicks come back as AdapterClickEventArgs, and their position is
 * mapped to the asset.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Extensions;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.FancyCollageSelection.ViewHolders;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using System;
using System.Collections.ObjectModel;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace PhototasticAndroid.Screens.FancyCollageSelection.Adapters
{
    public class TrendingDesignsAdapter : RecyclerView.Adapter
    {
        private ObservableCollection<TrendingDesignAsset> _trendingDesigns;
        private readonly Action<TrendingDesignAsset> _onTrendingDesignItemClick;

        public TrendingDesignsAdapter(Action<TrendingDesignAsset> onTrendingDesignItemClick)
        {
            _onTrendingDesignItemClick = onTrendingDesignItemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.row_design_pack_asset, parent, false);
            var vh = new DesignPackAssetsAdapterViewHolder(itemView, OnClick);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var vh = viewHolder as DesignPackAssetsAdapterViewHolder;
            if (vh == null)
                return;

            // The image view's Id is set to the item's position.
            vh.DesignPackAssetImageView.Id = position;
            vh.PremiumPackIconImageView.SetVisibility(_trendingDesigns[position].ShowPremiumIcon());
            SetImage(vh.DesignPackAssetImageView, position);
        }

        private void SetImage(ImageView image, int position)
        {
            ImageLoader.LoadServerDesign(_trendingDesigns[position].ThumbnailUrl, image);
        }

        private void OnClick(AdapterClickEventArgs args)
        {
            // The position indexes the collection most recently passed to UpdateData.
            _onTrendingDesignItemClick?.Invoke(_trendingDesigns[args.Position]);
        }

        /// <summary>
        /// A null collection counts as empty, so nothing is bound or indexed before data arrives.
        /// </summary>
        public override int ItemCount => _trendingDesigns?.Count ?? 0;

        public void UpdateData(ObservableCollection<TrendingDesignAsset> trendingDesign)
        {
            // Only this call refreshes the list; the adapter does not listen to the collection's
            // own change events.
            _trendingDesigns = trendingDesign;
            NotifyDataSetChanged();
        }
    }
}
