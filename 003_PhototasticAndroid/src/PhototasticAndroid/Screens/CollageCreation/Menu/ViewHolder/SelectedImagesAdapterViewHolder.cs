/*
 * Holds the views for one picked photo in a RecyclerView: the photo itself and a delete area. The
 * adapter's listener is raised only by taps on the delete area, and it reports the item view and
 * its position at the moment of the tap.
 */
#region

using System;
using Android.Widget;
using Android.Views;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;

using AndroidX.RecyclerView.Widget;

#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder
{
	public class SelectedImagesAdapterViewHolder : RecyclerView.ViewHolder
    {

        public ImageView SelectedPhotoImageView { get; private set; }
        public ViewGroup DeleteImageActionLayout { get; private set; }

	    public SelectedImagesAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
	        SelectedPhotoImageView = itemView.FindViewById<ImageView>(Resource.Id.photo_image_view);
	        DeleteImageActionLayout = itemView.FindViewById<ViewGroup>(Resource.Id.delete_image_action_layout);

	        // Tapping the photo itself raises nothing here. The listener receives the whole item
	        // view, not the delete layout, and AdapterPosition is read at tap time.
	        DeleteImageActionLayout.Click +=(object sender, EventArgs e) => { clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition}); };
	    }

    }
}
