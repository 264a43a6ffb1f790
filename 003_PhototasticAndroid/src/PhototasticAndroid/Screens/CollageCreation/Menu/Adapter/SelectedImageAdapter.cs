/*
 * Shows the images the user has picked, each given as a string, as recycler thumbnails loaded
 * through the gallery image loader. Clicking a thumbnail passes its string to the delete callback.
 * The adapter itself never removes the entry or refreshes the rows. Any change to the list becomes
 * visible only after the adapter is notified by whoever changes it.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class SelectedImageAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// This is the list object the caller passed in, not a copy.
        /// </summary>
        private readonly List<string> _selectedImages;
        private readonly Action<string> _deleteSelectedImage;

        public override int ItemCount
        {
            get { return _selectedImages.Count; }
        }

        public SelectedImageAdapter(List<string> selectedImages, Action<string> deleteSelectedImage)
        {
            _selectedImages = selectedImages;
            _deleteSelectedImage = deleteSelectedImage;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var layoutId = Resource.Layout.SelectedImageItem;
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(layoutId, parent, false);

            var viewHolder = new SelectedImagesAdapterViewHolder(itemView, OnClick);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as SelectedImagesAdapterViewHolder;

            if (viewHolder == null)
            {
                return;
            }

            // A holder of another type is skipped, so that row keeps whatever it showed before.
            BindThumbnail(viewHolder.SelectedPhotoImageView, position);
        }

        private void BindThumbnail(Android.Widget.ImageView imageView, int position)
        {
            ImageLoader.LoadGalleryImage(_selectedImages[position], imageView);
        }

        private void OnClick(AdapterClickEventArgs args)
        {
            try
            {
                // A click on a position the list no longer has, for example after a removal that
                // has not been rebound yet, throws here and is logged below instead of crashing.
                _deleteSelectedImage?.Invoke(_selectedImages[args.Position]);
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e, nameof(OnClick));
            }
        }
    }
}
