/*
 * Holds the views for one item in a RecyclerView list of aspect ratios: a square container and its
 * caption. The constructor looks up both views and sends a click anywhere on the item to the
 * adapter's listener. SetStyle switches both views between the selected and unselected look.
 */
#region

using System;
using Android.Widget;
using Android.Views;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;

using AndroidX.RecyclerView.Widget;
#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder
{
	public class ChooseAspectViewAdapterViewHolder : RecyclerView.ViewHolder
    {
        public SquareRelativeLayout AspectRatioContainer { get; set; }

        public TextView AspectRatioTextView { get; set; }

	    public ChooseAspectViewAdapterViewHolder (View itemView, Action<AdapterClickEventArgs> clickListener)
            : base (itemView)
	    {
	        AspectRatioContainer = itemView.FindViewById<SquareRelativeLayout>(Resource.Id.aspect_ratio_container);
	        AspectRatioTextView = itemView.FindViewById<TextView>(Resource.Id.aspect_ratio_text_view);

	        // AdapterPosition is read when the click happens, not when the holder is built, so a
	        // recycled holder reports its current position. RecyclerView reports NO_POSITION (-1)
	        // when the holder has no position at that moment.
	        itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
	    }

	    public void SetStyle(bool isSelected)
	    {
	        AspectRatioContainer.SetSelectedForAspectRatio(isSelected);
            AspectRatioTextView.HighlightSelectedText(isSelected);
	    }
    }
}
