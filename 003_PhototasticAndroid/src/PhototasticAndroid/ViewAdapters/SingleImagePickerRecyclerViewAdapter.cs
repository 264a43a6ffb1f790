/*
 * Grid adapter for single selection: a camera cell at position 0 followed by one cell per path,
 * remembering the last tapped path as the only highlighted one. A tap reports the path to the
 * activity and redraws every cell so the previous highlight clears.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.ViewHolders;
using PhototasticAndroid.Screens.Start.Store.Adapters;

namespace PhototasticAndroid.ViewAdapters
{
    internal class SingleImagePickerRecyclerViewAdapter : ImagePickerBaseRecyclerViewAdapter
    {
        private readonly List<string> _filePaths;
        private string _selectedImagePath;
        private readonly Action<string> _onSelectedItemChanged;
        private readonly Action _cameraAction;

        public SingleImagePickerRecyclerViewAdapter(List<string> data, Action<string> onSelectedItemChanged, Action cameraAction)
        {
            _filePaths = data;
            _cameraAction = cameraAction;
            _onSelectedItemChanged = onSelectedItemChanged;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = GetItemView(parent, viewType);
            return new ImagePickerViewHolder(itemView, OnClick);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is ImagePickerViewHolder viewHolder)
            {
                if (position == 0)
                {
                    viewHolder.SetCameraItem();
                }
                else
                {
                    ImageLoader.LoadGalleryImage(_filePaths[position - 1], viewHolder.Image);

                    // Nothing is highlighted until the first tap, since _selectedImagePath starts
                    // null.
                    var isSelected = !string.IsNullOrEmpty(_selectedImagePath) && _selectedImagePath.Equals(_filePaths[position - 1]);
                    viewHolder.Setup(_filePaths[position - 1], isSelected);
                }
            }
        }

        /// <summary>
        /// One extra cell for the camera item; cells after it map to _filePaths[position - 1].
        /// </summary>
        public override int ItemCount => _filePaths.Count + 1;

        private void OnClick(string url, bool isSelected, int position)
        {
            if (position == 0)
            {
                _cameraAction.Invoke();
            }
            else
            {
                _selectedImagePath = url;
                _onSelectedItemChanged.Invoke(url);
                // Full refresh, as both the old and the new highlighted cells need rebinding.
                NotifyDataSetChanged();
            }
        }
    }
}
