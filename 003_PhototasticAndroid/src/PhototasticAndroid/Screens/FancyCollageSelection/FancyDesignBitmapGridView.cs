/*
 * Fills a design grid from one asset container view model. UpdateDate stores the container and its
 * design list, using an empty list when the container has none, and then redraws the grid. Each
 * cell is a BitmapViewHolder that shows the design's thumbnail and a premium badge. A tap on a
 * cell reaches OnClick, which passes the tapped view, the stored container and the design at that
 * position to the action given to the constructor.
 */
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.ProductAssets;
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using Galdaria.Common.Portable.InAppStore.Assets;
using PhototasticAndroid.Extensions;
using Phototastic.Common.Extensions;

namespace PhototasticAndroid.Screens.FancyCollageSelection
{
    public class FancyDesignBitmapGridView : RecyclerView.Adapter
    {
        private FancyAssetContainerViewModel _fancyAssetContainerViewModel;
        private List<DesignAsset> _designs;
        private readonly Action<View, FancyAssetContainerViewModel, DesignAsset> _onItemSelectedAction;
        /// <summary>
        /// _designs is null until UpdateDate runs, so the adapter must get its data before the
        /// RecyclerView asks for the count. GetSelectedContainerView calls UpdateDate right after
        /// SetAdapter.
        /// </summary>
        public override int ItemCount => _designs.Count;

        public FancyDesignBitmapGridView(Action<View, FancyAssetContainerViewModel, DesignAsset> onItemSelectedAction)
        {
            _onItemSelectedAction = onItemSelectedAction;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is BitmapViewHolder viewHolder)
            {
                viewHolder.BitmapImageView.ContentDescription = viewHolder.AdapterPosition.ToString();
                SetImage(viewHolder.BitmapImageView, position);
                viewHolder.PremiumPackIconImageView.SetVisibility(_designs[position].ShowPremiumIcon());
            }
        }

        private void SetImage(ImageView image, int position)
        {
            var design = _designs[position];
            ImageLoader.LoadServerDesign(design.ThumbnailUrl, image);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.bitmap_row_layout, parent, false);
            var viewHolder = new BitmapViewHolder(view, OnClick);
            return viewHolder;
        }

        /// <summary>
        /// Returning the position makes each item its own view type, so a holder is only reused for
        /// the same position.
        /// </summary>
        public override int GetItemViewType(int position) => position;

        private void OnClick(Screens.CollageCreation.Menu.Adapter.AdapterClickEventArgs eventArgs)
        {
            if (eventArgs.View == null) return;
            _onItemSelectedAction?.Invoke(eventArgs.View, _fancyAssetContainerViewModel, _designs[eventArgs.Position]);
        }

        public void UpdateDate(FancyAssetContainerViewModel fancyAssetContainerViewModel)
        {
            _fancyAssetContainerViewModel = fancyAssetContainerViewModel;
            _designs = _fancyAssetContainerViewModel.Designs ?? new List<DesignAsset>();
            NotifyDataSetChanged();
        }
    }
}
