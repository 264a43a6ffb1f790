/*
 * Holds the views for one fancy collage item in a RecyclerView: the preview image, a premium-pack
 * icon and a square selector. The selector shows the selected state and also takes the item's
 * aspect ratio. A click on the item reports the item view and its position at click time to the
 * adapter's listener.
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
	public class FancyCollageAdapterViewHolder : RecyclerView.ViewHolder
    {
        public ImageView ImageView { get; set; }
        public ImageView PremiumPackIconImageView { get; set; }
        public  SquareRelativeLayout Selector { get; set; }

        public FancyCollageAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
	        ImageView = itemView.FindViewById<ImageView>(Resource.Id.image_view);
	        Selector = itemView.FindViewById<SquareRelativeLayout>(Resource.Id.selector);
	        PremiumPackIconImageView = itemView.FindViewById<ImageView>(Resource.Id.premium_image_view);

            // AdapterPosition is read inside the handler, so the reported position matches the
            // holder's row when it is tapped, not when it was created.
            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition});
        }

	    public void SetStyle(bool isSelected)
	    {
		    Selector.SetSelectedSquare(isSelected);
	    }

	    public void UpdateAspectRatio(double aspect)
	    {
		    // The double is narrowed to float for the selector. For example, 4.0/3.0 ≈
		    // 1.3333333333 becomes about 1.3333334f.
		    Selector.Aspect = (float)aspect;
	    }
    }
}
