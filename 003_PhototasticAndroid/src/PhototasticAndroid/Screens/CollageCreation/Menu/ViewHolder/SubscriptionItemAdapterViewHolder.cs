/*
 * Holds the image and the two text views of one subscription upgrade item, found by numeric
 * resource ids. Taps on the whole item go to the adapter's click callback.
 */
#nullable disable
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using System;
namespace PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder
{
    public class SubscriptionItemAdapterViewHolder : RecyclerView.ViewHolder
    {
        public ImageView UpgradeImageView { get; }
        public TextView UpgradeNameTextView { get; }
        public TextView UpgradeVariationsTextView { get; }
        public SubscriptionItemAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
            UpgradeImageView = itemView.FindViewById<ImageView>(2131230903);
            UpgradeNameTextView = itemView.FindViewById<TextView>(2131230905);
            UpgradeVariationsTextView = itemView.FindViewById<TextView>(2131230909);
            // AdapterPosition is read when the tap happens, so the callback gets the item's
            // current position, which can be RecyclerView.NO_POSITION while the item is not bound.
            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs() { View = itemView, Position = AdapterPosition });
        }
    }
}
