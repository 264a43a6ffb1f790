/*
 * Holds one color-or-gradient cell: the layout that the adapter fills with a preview view. Taps
 * are forwarded with the holder's current adapter position.
 */
using System;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using PhototasticAndroid.Extensions;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class ColorAndGradientAdapterViewHolder : RecyclerView.ViewHolder
    {
        public LinearLayout ColorItemSelector { get; set; }

        public ColorAndGradientAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
            ColorItemSelector = itemView.FindViewById<LinearLayout>(Resource.Id.text_color_item_selector);

            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
        }

        public void SetStyle(bool isSelected)
        {
            // Passing false removes the border again, so rebinding clears a stale selection.
            ColorItemSelector.AddRemoveColorAssetBorder(isSelected);
        }
    }
}
