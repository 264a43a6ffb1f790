/*
 * Shows the designs of one fancy asset container as recycler rows. Each row has a thumbnail loaded
 * from the server, a premium icon when the design asks for one, a selection style and the design's
 * own aspect ratio. Clicking a row asks the recycler to scroll from that position and passes both
 * the container and the clicked design to the callback. It then records the position and rebinds
 * every row. Binding and ItemCount read the container's Designs list directly at each call, so
 * they always use its current contents.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.Extensions;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class FancyCollageAdapter : RecyclerView.Adapter
    {
        private readonly FancyAssetContainerViewModel _fancyAssetContainerViewModel;
        private readonly Action<FancyAssetContainerViewModel, AssetModel> _itemClick;
        RecyclerView _recyclerView;
        /// <summary>
        /// A value of -1 means nothing is highlighted until a click.
        /// </summary>
        private int _lastSelectedIndex = -1;

        public FancyCollageAdapter(RecyclerView recyclerView, FancyAssetContainerViewModel fancyAssetContainerViewModel, Action<FancyAssetContainerViewModel, AssetModel> itemClick)
        {
            _recyclerView = recyclerView;
            _fancyAssetContainerViewModel = fancyAssetContainerViewModel;
            _itemClick = itemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.FancyDesignAdapterLayout, parent, false);

            var viewHolder = new FancyCollageAdapterViewHolder(itemView, OnClick);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var holder = viewHolder as FancyCollageAdapterViewHolder;
            if (holder == null) return;

            BindThumbnail(holder.ImageView, position);
            // The selector's content description holds the holder's position as text.
            holder.Selector.ContentDescription = holder.AdapterPosition.ToString();
            holder.PremiumPackIconImageView.SetVisibility(_fancyAssetContainerViewModel.Designs[position].ShowPremiumIcon());

            holder.SetStyle(_lastSelectedIndex == position);
            // The row is reshaped on every bind because a recycled holder may have shown a design
            // with a different aspect.
            holder.UpdateAspectRatio(_fancyAssetContainerViewModel.Designs[position].Aspect);
        }

        private void BindThumbnail(Android.Widget.ImageView image, int position)
        {
            // The design's thumbnail string goes to the loader's server-design path.
            ImageLoader.LoadServerDesign(_fancyAssetContainerViewModel.Designs[position].ThumbnailUrl, image);
        }

        public override int ItemCount => _fancyAssetContainerViewModel.Designs.Count;

        private void OnClick(AdapterClickEventArgs args)
        {
            try
            {
                _recyclerView?.ScrollIfMoreItemsToShowFromSelectedItem(args.Position);
                // The container is passed along with the design so that the handler knows which
                // pack the design belongs to.
                _itemClick?.Invoke(_fancyAssetContainerViewModel, _fancyAssetContainerViewModel.Designs[args.Position]);

                _lastSelectedIndex = args.Position;
                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                // An exception from the scroll, the lookup or the callback is logged and
                // swallowed, and the highlight is left unchanged.
                Dbg.BreakAndLog(e, nameof(OnClick));
            }
        }
    }
}
