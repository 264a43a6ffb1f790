/*
 * Styles a spinner's drop-down rows so that the row at the spinner's current selection is bold and
 * black, and every other row is normal weight in the drawer text colour.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.ViewAdapters
{
	public class GallerySpinnerArrayAdapter<T> : ArrayAdapter<T>
	{
		/// <summary>
		/// Called once per drop-down row to read the spinner's current selection.
		/// </summary>
		private Func<int> _getSpinnerSelectedIndex;

		public override View GetDropDownView(int position, View convertView, ViewGroup parent)
		{
			// Reuses the base row view and casts it, so the item layout must be a TextView.
			TextView retval = (TextView)GetView(position, convertView, parent);

			if (_getSpinnerSelectedIndex()==position)
			{
				//selected format
				retval.SetTypeface(null, TypefaceStyle.Bold);
				retval.SetTextColor(Android.Support.V4.Content.ContextCompat.GetColorStateList(Context, Resource.Color.black));
			}
			else
			{
				//nonselected format						
				retval.SetTypeface(null, TypefaceStyle.Normal);
				retval.SetTextColor(Android.Support.V4.Content.ContextCompat.GetColorStateList(Context, Resource.Color.album_drawer_text_color));
			}
			   
			return retval;
		}
	}
}
