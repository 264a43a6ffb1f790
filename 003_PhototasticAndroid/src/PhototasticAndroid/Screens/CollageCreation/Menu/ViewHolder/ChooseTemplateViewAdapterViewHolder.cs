/*
 * Holds the views for one template item in a RecyclerView: a container sized from its height and a
 * premium marker image. A click anywhere on the item goes to the adapter's listener with the item
 * view and its current position. Selection is shown through the container's alpha.
 */
#region

using System;
using Android.Widget;
using Android.Views;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using Galdaria.Common.Platform.Controls;

using AndroidX.RecyclerView.Widget;
#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder
{
	public class ChooseTemplateViewAdapterViewHolder : RecyclerView.ViewHolder
    {
        public SquareLayoutBasedOnHeight AspectRatioContainer { get; set; }
        public ImageView PremiumImageView { get; set; }

        public ChooseTemplateViewAdapterViewHolder (View itemView, Action<AdapterClickEventArgs> clickListener)
            : base (itemView)
        {
	        AspectRatioContainer = itemView.FindViewById<SquareLayoutBasedOnHeight>(Resource.Id.aspect_ratio_container);
	        PremiumImageView = itemView.FindViewById<ImageView>(Resource.Id.premium_image_view);

	        // The position is looked up at click time, so a holder that has been recycled still
	        // reports the row it currently shows.
	        itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
        }

	    public void SetStyle(bool isSelected)
	    {
		    // SetStyle changes only the container's alpha through ToggleAlpha. PremiumImageView is
		    // looked up in the constructor but is not touched here.
		    AspectRatioContainer.ToggleAlpha(isSelected);
	    }
    }
}
