/*
 * Holds the asset image and premium badge of one design pack row. The click handler sits on the
 * whole row, not just on the image. It reports the row view together with the AdapterPosition read
 * at tap time, so the position follows the item after data changes.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using System;

namespace PhototasticAndroid.Screens.FancyCollageSelection.ViewHolders
{
    public class DesignPackAssetsAdapterViewHolder : RecyclerView.ViewHolder
    {
        public ImageView DesignPackAssetImageView { get; set; }
        public ImageView PremiumPackIconImageView { get; set; }

        public DesignPackAssetsAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener)
            : base(itemView)
        {
            DesignPackAssetImageView = itemView.FindViewById<ImageView>(Resource.Id.design_asset_image_view);
            PremiumPackIconImageView = itemView.FindViewById<ImageView>(Resource.Id.design_premium_pack_shopping_cart_icon);

            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
        }
    }
}
