/*
 * Holds the text, image, premium-badge and selector views of one asset cell. It turns a tap on the
 * cell into an AdapterClickEventArgs for the owning adapter.
 */
using System;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using PhototasticAndroid.Extensions;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class AssetContainerAdapterViewHolder : RecyclerView.ViewHolder
    {
        public TextView TextView { get; set; }
        public ImageView ImageView { get; set; }
        public ImageView PremiumImageView { get; set; }
        public LinearLayout Selector { get; set; }

        public AssetContainerAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
            TextView = itemView.FindViewById<TextView>(Resource.Id.asset_text);
            ImageView = itemView.FindViewById<ImageView>(Resource.Id.asset_image);
            PremiumImageView = itemView.FindViewById<ImageView>(Resource.Id.asset_premium_image);
            Selector = itemView.FindViewById<LinearLayout>(Resource.Id.asset_selector);

            // AdapterPosition is read when the tap happens, not in the constructor. A recycled
            // holder therefore reports whichever position it is bound to at that moment.
            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
        }

        public void SetStyle(bool isSelected)
        {
            Selector.SetSelectedRounded(isSelected);
            TextView.HighlightSelectedText(isSelected);
        }
    }
}
