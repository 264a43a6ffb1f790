/*
 * Lets the user flip or rotate the image of the selected collage tile, or replace that image from
 * the gallery or camera, and commits the result when the control closes. The tile is reached
 * through the controller's selected tile, then its control, then its brush, so each of these
 * properties yields null when nothing is selected. Each transform changes the brush in place and
 * keeps a copy of the resulting bitmap in _outputImage. Closed hands that copy to the image
 * handler, adds an undo checkpoint and then disposes the copy.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using JetBrains.Annotations;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Imaging;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Environment;
using PhototasticAndroid.Controls.CollageControls;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Screens.CollageCreation;
using SkiaSharp;
using Environment = System.Environment;
using ImageTransform = Phototastic.Common.CollageControls.ContainedShapes.ImageTransform;


namespace Phototastic.Common.Android.Collage.AdjustmentControls
{
    public class RotateFlipTileControl : AdjustmentControlBase
    {
        private readonly CollageController _collageController;
        private readonly IEffectSelectorViewModelImageHandler _imageHandler;

        /// <summary>
        /// The cast is explicit: the property is null when no tile with an image brush is selected,
        /// but a control of any other type would throw.
        /// </summary>
        [CanBeNull]
        private TileControl TileControl => (TileControl)_collageController?.SelectedTileWithImageBrush?.Control;

        [CanBeNull]
        private TileBrush TileBrush => (TileBrush)TileControl?.TileBrush;

        [CanBeNull]
        private SKBitmap Bitmap => TileBrush?.Bitmap;
        
        private View _view;
        /// <summary>
        /// Copy of the tile bitmap after the latest transform. This class owns it and disposes it
        /// in Closed.
        /// </summary>
        private SKBitmap _outputImage;
        /// <summary>
        /// Set on the first transform attempt, even one that then fails. It decides whether Closed
        /// commits anything.
        /// </summary>
        private bool _isTileTransformed;

        private ImageButton _flipHorizontalButton;
        private ImageButton _flipVerticalButton;
        private ImageButton _rotateLeftButton;
        private ImageButton _rotateRightButton;
        private ImageButton _galleryButton;
        private ImageButton _cameraButton;


        public RotateFlipTileControl(CollageController collageController, IEffectSelectorViewModelImageHandler imageHandler)
            : base(collageController)
        {
            _collageController = collageController;
            _imageHandler = imageHandler;

            // Init is started without being awaited, and the copy below is taken from the bitmap
            // the brush holds now, before any transform.
            _imageHandler.Init(_collageController);
            _outputImage = Bitmap?.Copy();


        }

        public override View GetView()
        {
            // The layout is inflated only once and then reused, while the button lookups and Click
            // subscriptions below run on every call.
            if (_view == null)
            {
                _view = LayoutInflater.Inflate(Resource.Layout.Menu_RotateFlipTileControl, null, false);
            }
            _flipHorizontalButton = _view.FindViewById<ImageButton>(Resource.Id.flipHorizontalButton);
            _flipHorizontalButton.Click += (s, e) => SetBackgroundAndTransform(ImageTransform.FlipHorizontally);

            _flipVerticalButton = _view.FindViewById<ImageButton>(Resource.Id.flipVerticalButton);
            _flipVerticalButton.Click += (s, e) => SetBackgroundAndTransform(ImageTransform.FlipVertically);

            _rotateLeftButton = _view.FindViewById<ImageButton>(Resource.Id.rotateLeftButton);
            _rotateLeftButton.Click += (s, e) => SetBackgroundAndTransform(ImageTransform.RotateLeft);

            _rotateRightButton = _view.FindViewById<ImageButton>(Resource.Id.rotateRightButton);
            _rotateRightButton.Click += (s, e) => SetBackgroundAndTransform(ImageTransform.RotateRight);

            _galleryButton = _view.FindViewById<ImageButton>(Resource.Id.galleryButton);
            // Photo acquisition is started without being awaited, so the click handler returns at
            // once.
            _galleryButton.Click += (s, e) => _collageController.ImageAquiringService.AquirePhotoFromMediaLibraryAsync();

            _cameraButton = _view.FindViewById<ImageButton>(Resource.Id.cameraButton);
            _cameraButton.Click += (s, e) => _collageController.ImageAquiringService.AquirePhotoFromCameraAsync();

            return _view;
        }

        public override async void Closed()
        {
            base.Closed();

            // The handler's result is awaited before the checkpoint is added, so the checkpoint
            // comes after the full-size update.
            if (_isTileTransformed)
            {
                await _imageHandler.SetFullSizeEffectResult(_outputImage);
                CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint();
            }

            // The copy is disposed whether or not it was committed, then cleared so the field no
            // longer refers to the released bitmap.
            _outputImage?.Dispose();
            _outputImage = null;
        }

        private void SetBackgroundAndTransform(ImageTransform imageTransform)
        {
            // Only the four flip and rotate values are accepted; any other ImageTransform throws
            // ArgumentOutOfRangeException.
            switch (imageTransform)
            {
                case ImageTransform.FlipHorizontally:
                    Transform(ImageTransform.FlipHorizontally);
                    break;
                case ImageTransform.FlipVertically:
                    Transform(ImageTransform.FlipVertically);
                    break;
                case ImageTransform.RotateLeft:
                    Transform(ImageTransform.RotateLeft);
                    break;
                case ImageTransform.RotateRight:
                    Transform(ImageTransform.RotateRight);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(imageTransform), imageTransform, null);
            }
        }
        
        private async void Transform(ImageTransform t)
        {
            // With no selected tile brush the click does nothing, and the transformed flag stays
            // false.
            if (TileBrush == null) return;

            try
            {
                _isTileTransformed = true;

                // The busy scope returned by the controller is disposed on leaving the block,
                // including when the transform throws.
                using (_collageController.GetIsBusySetter())
                {
                    TileBrush.Transform(t);
                    // The bitmap is read again after the transform, so the stored copy holds the
                    // flipped or rotated pixels.
                    _outputImage = Bitmap?.Copy();
                }

            }
            catch (Exception e)
            {
                // Errors are shown and logged here instead of escaping the async void method.
                await CommonAppEnvironment.Current.UserMessageService.ShowAndLogException(e);
            }
        }
    }
}
