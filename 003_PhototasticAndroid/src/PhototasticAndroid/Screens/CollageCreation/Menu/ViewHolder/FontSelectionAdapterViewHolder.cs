/*
 * Holds the views for one font entry in a RecyclerView list: the row layout and the text that
 * shows the font. UpdateStyle marks the selected font by changing the layout's style and fading
 * unselected text. A click anywhere on the row reports the row's position at click time.
 */
#region
using System;
using Android.Widget;
using Android.Views;
using PhototasticAndroid.Extensions;

using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using AndroidX.RecyclerView.Widget;
#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder
{
	public class FontSelectionAdapterViewHolder : RecyclerView.ViewHolder
    {
        public LinearLayout FontItemLayout { get; set; }

        public TextView FontItemTextView { get; set; }

        public FontSelectionAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
	        FontItemLayout = itemView.FindViewById<LinearLayout>(Resource.Id.font_item_layout);
            FontItemTextView = itemView.FindViewById<TextView>(Resource.Id.font_item_text_view);

            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
	    }

	    public void UpdateStyle(bool isSelected)
	    {
	        FontItemLayout.UpdateFontItemStyle(isSelected);

		    // A selected font is drawn at full opacity (1f) and every other font at half (0.5f).
		    // The layout's own look is changed separately, through UpdateFontItemStyle just above.
		    var textAlpha = isSelected ? 1f : 0.5f;
		    FontItemTextView.Alpha = textAlpha;
	    }

    }
}
