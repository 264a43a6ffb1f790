/*
 * Holds the name, status and thumbnail views of a pack card. For wide cards, the thumbnail gets
 * new LinearLayout parameters of 260 by 150 dp, converted to pixels. These replace any layout
 * parameters the row declared for the thumbnail.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galdaria.Common.Platform.Helpers;

namespace PhototasticAndroid.Screens.Start.Store.ViewHolders
{
    public class PackCardViewHolder : RecyclerView.ViewHolder
    {
        public TextView PackNameTextView { get; }
        public TextView PackStatusTextView { get; }
        public ImageView PackThumbnailImage { get; }

        public PackCardViewHolder(View itemView, bool isWide) : base(itemView)
        {
            PackNameTextView = itemView.FindViewById<TextView>(Resource.Id.pack_name);
            PackStatusTextView = itemView.FindViewById<TextView>(Resource.Id.pack_status);
            PackThumbnailImage = itemView.FindViewById<ImageView>(Resource.Id.thumbnail);

            if(isWide)
                PackThumbnailImage.LayoutParameters = new LinearLayout.LayoutParams(260f.DpToIntPixels(), 150f.DpToIntPixels());
        }
    }
}
