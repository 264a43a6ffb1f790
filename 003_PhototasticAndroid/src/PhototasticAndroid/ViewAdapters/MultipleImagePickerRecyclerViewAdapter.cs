/*
 * Grid adapter for multiple selection: a camera cell at position 0 followed by one cell per path,
 * with a selected flag per path. Flags start from the activity's current selection, flip on each
 * tap and are reported back through the callback, which keeps the activity's list and this
 * dictionary in step.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.ViewHolders;
using PhototasticAndroid.Screens.Start.Store.Adapters;

namespace PhototasticAndroid.ViewAdapters
{
    internal class MultipleImagePickerRecyclerViewAdapter : ImagePickerBaseRecyclerViewAdapter
    {
        private readonly List<string> _filePaths;
        private readonly Action<bool, string> _addToSelectedItemsList;
        private readonly Action _cameraAction;
        private readonly Dictionary<string, bool> _isImageSelected = new Dictionary<string, bool>();

        public MultipleImagePickerRecyclerViewAdapter(List<string> data, Action<bool, string> addToSelectedItemList, Action cameraAction, List<string> selectedImages)
        {
            _filePaths = data;
            _addToSelectedItemsList = addToSelectedItemList;
            _cameraAction = cameraAction;
            foreach (var image in _filePaths)
            {
                // Dictionary.Add throws ArgumentException on a repeated path, so the paths must be
                // distinct.
                _isImageSelected.Add(image, selectedImages.Contains(image));
            }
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
                    // Paths are shifted by one for the camera cell: with 5 paths there are 6 cells
                    // and position 3 shows _filePaths[2].
                    ImageLoader.LoadGalleryImage(_filePaths[position - 1], viewHolder.Image);

                    if (_isImageSelected.ContainsKey(_filePaths[position - 1]))
                    {
                        viewHolder.Setup(_filePaths[position - 1], _isImageSelected[_filePaths[position - 1]]);
                    }
                }
            }
        }

        public override int ItemCount => _filePaths.Count + 1;

        private void OnClick(string url, bool isSelected, int position)
        {
            if (position == 0)
            {
                _cameraAction.Invoke();
            }
            else
            {
                // isSelected is the state before the tap, so either branch stores its negation;
                // the same old state goes to the activity as whether the path is already in its
                // list.
                if (isSelected)
                {
                    if (_isImageSelected.ContainsKey(url))
                        _isImageSelected[url] = false;
                    else
                        _isImageSelected.Add(url, false);
                }
                else
                {
                    if (_isImageSelected.ContainsKey(url))
                        _isImageSelected[url] = true;
                    else
                        _isImageSelected.Add(url, true);
                }
                _addToSelectedItemsList.Invoke(isSelected, url);
            }
        }

        /// <summary>
        /// Used when an image is removed from the strip; paths not shown in this folder are
        /// ignored.
        /// </summary>
        public void UpdateSelectedList(string url)
        {
            if (_isImageSelected.ContainsKey(url))
                _isImageSelected[url] = false;
        }
    }
}
