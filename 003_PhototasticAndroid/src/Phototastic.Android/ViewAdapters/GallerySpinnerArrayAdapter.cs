/*
 * Feeds a spinner with image folder display names and maps spinner positions and saved names back
 * to ImagesFolder objects. The folder list passed in stays the source for lookups, while the base
 * ArrayAdapter holds a projected list of the names, so both share the same order and index. The
 * selected position is not stored here; it is read through the supplied callback each time, so
 * highlighting and GetSelectedFolder follow the spinner's live selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Galdaria.Common.Portable.Extensions;
using PhototasticAndroid.Screens.Start;

namespace PhototasticAndroid.ViewAdapters
{
    public class GallerySpinnerArrayAdapter : ArrayAdapter<string>
    {
        private List<ImagesFolder> _imagesFolders;
        private Func<int> _getSpinnerSelectedIndex;

        public GallerySpinnerArrayAdapter(Context context, int resId, List<ImagesFolder> imagesFolders, Func<int> getSpinnerSelectedIndex) : base(context, resId, imagesFolders.Select(x => x.BucketDisplayName).ToList())
        {
            this._imagesFolders = imagesFolders;
            this._getSpinnerSelectedIndex = getSpinnerSelectedIndex;
        }

        /// <summary>
        /// Unknown or null names resolve to the first folder, so the result is index 0 unless a
        /// folder's display name matches exactly.
        /// </summary>
        public int GetFolderIndexByName(string name)
        {
            var index = _imagesFolders.IndexOf(GetFolderByNameOrFirst(name));
            return _imagesFolders.IsValidIndex(index) ? index : 0;
        }

        public ImagesFolder GetFolderByNameOrFirst(string name)
        {
            var folder = _imagesFolders.FirstOrDefault(x => x.BucketDisplayName == name);
            // Requires a non-empty list: First throws InvalidOperationException when there are no
            // folders.
            return folder ?? _imagesFolders.First();
        }

        public ImagesFolder GetSelectedFolder()
        {
            return _imagesFolders.GetElementAtOrNull(_getSpinnerSelectedIndex());
        }

        internal ImagesFolder GetFolderAt(int position)
        {
            return _imagesFolders.GetElementAtOrNull(position);
        }

        // Dieser Code hebt den aktuell ausgewählten Spinner-Item ausgehend vom Datenmodell hervor
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // Both branches below set typeface and colour because convertView may be a recycled
            // view still styled for another position.
            var view = (TextView)base.GetView(position, convertView, parent);
            if (_getSpinnerSelectedIndex.Invoke() == position)
            {
                view.SetTypeface(null, TypefaceStyle.Bold);
                view.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.text_color));
            }
            else 
            {
                view.SetTypeface(null, TypefaceStyle.Normal);
                view.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.primary_text));
            }
            return view;
        }
    }
}
