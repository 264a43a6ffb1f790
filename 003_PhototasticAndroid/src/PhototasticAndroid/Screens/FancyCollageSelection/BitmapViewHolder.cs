/*
 * Holds the thumbnail and premium badge of one design grid cell. A click on the thumbnail reports
 * the row view and the holder's AdapterPosition as read at click time, so the index matches the
 * item's current place rather than the place it had when the holder was created.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;

namespace PhototasticAndroid.Screens.FancyCollageSelection
{
    public class BitmapViewHolder : RecyclerView.ViewHolder
    {
        public ImageView BitmapImageView { get; }
        public ImageView PremiumPackIconImageView { get; }

        public BitmapViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
            BitmapImageView = itemView.FindViewById<ImageView>(Resource.Id.bitmapImageView);
            BitmapImageView.LongClickable = true;
            BitmapImageView.Clickable = true;
            BitmapImageView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
            PremiumPackIconImageView = itemView.FindViewById<ImageView>(Resource.Id.design_premium_pack_shopping_cart_icon);
        }
    }
}
