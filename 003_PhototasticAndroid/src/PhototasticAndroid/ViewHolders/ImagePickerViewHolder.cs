using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Extensions;

namespace PhototasticAndroid.ViewHolders
{
    /// <summary>
    /// An item of the image picker grid: a gallery photo with its selection mark, or the camera item.
    /// A tap reports the photo's path, whether it was selected before the tap, and the item's position.
    /// </summary>
    public class ImagePickerViewHolder : RecyclerView.ViewHolder
    {
        private readonly ImageView _cameraIcon;
        private readonly ImageView _selectedMark;
        private string _imagePath;
        private bool _isSelected;

        public ImageView Image { get; }

        public ImagePickerViewHolder(View itemView, Action<string, bool, int> onClick) : base(itemView)
        {
            Image = itemView.FindViewById<ImageView>(Resource.Id.image_picker_image);
            _cameraIcon = itemView.FindViewById<ImageView>(Resource.Id.image_picker_camera);
            _selectedMark = itemView.FindViewById<ImageView>(Resource.Id.image_picker_selected);

            itemView.Click += (s, e) =>
            {
                var wasSelected = _isSelected;
                onClick(_imagePath, wasSelected, AdapterPosition);
                if (_imagePath != null)
                    ShowSelection(!wasSelected);
            };
        }

        public void SetCameraItem()
        {
            _imagePath = null;
            _cameraIcon.SetVisibility(true);
            ShowSelection(false);
        }

        public void Setup(string imagePath, bool isSelected)
        {
            _imagePath = imagePath;
            _cameraIcon.SetVisibility(false);
            ShowSelection(isSelected);
        }

        private void ShowSelection(bool isSelected)
        {
            _isSelected = isSelected;
            _selectedMark.SetVisibility(isSelected);
        }
    }
}
