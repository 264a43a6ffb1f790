/*
 * Shows a photo for cropping and returns a cropped copy. OnCreate reads the file path from the
 * intent, decodes a reduced bitmap for display and places a crop view over it. It finishes at once
 * if anything fails to load. Done takes the frame from the view as fractions, applies them to a
 * full-size decode of the same file, and writes the cut as a new JPEG in that folder. It then sets
 * the result and finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable.Helpers;
using PCLStorage;
using Phototastic.Common;
using SkiaSharp;

namespace PhototasticAndroid.Screens.CollageCreation
{
    /// <summary>
    /// Crops a tile's photo: started for result with the image file in <see cref="SelectedImageFilePathKey"/>;
    /// Done saves the framed part as a new JPEG beside the original and returns its path the way the image picker
    /// does (string list "imagePathList", Result.Ok); back or Cancel returns Result.Canceled.
    /// </summary>
    [Activity(Label = "ImageCropActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImageCropActivity : PhototasticActivity
    {
        public const string SelectedImageFilePathKey = "selectedImageFilePath";
        private const string ImagePathListKey = "imagePathList";
        /// <summary>
        /// Bounds the display decode to 2048 pixels each way. The saved crop comes from a full-size
        /// decode, so this bound does not lower its resolution.
        /// </summary>
        private const int MaxDisplayedImageSize = 2048;

        private IFile _imageFile;
        private SKBitmap _displayedBitmap;
        private CropImageView _cropImageView;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ImageCropLayout);

            FindViewById<Button>(Resource.Id.crop_done_button).Click += DoneButton_Click;
            FindViewById<Button>(Resource.Id.crop_cancel_button).Click += (sender, e) => Finish();

            try
            {
                var imageFilePath = Intent.GetStringExtra(SelectedImageFilePathKey);
                _imageFile = imageFilePath == null ? null : await FileSystem.Current.GetFileFromPathAsync(imageFilePath);
                if (_imageFile != null)
                {
                    _displayedBitmap = new BitmapDecoderFromFile(_imageFile)
                    {
                        MaxDecodePixelWidth = MaxDisplayedImageSize,
                        MaxDecodePixelHeight = MaxDisplayedImageSize
                    }.DecodeSkBitmap();
                }
            }
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex, nameof(OnCreate));
            }

            // Reached with no bitmap after a missing extra, a missing file, a failed decode or an
            // exception. The activity then closes with no result set.
            if (_displayedBitmap == null)
            {
                Finish();
                return;
            }

            // The view is built only once the bitmap exists, since it sizes its crop frame from
            // the bitmap.
            _cropImageView = new CropImageView(this, _displayedBitmap);
            FindViewById<FrameLayout>(Resource.Id.crop_image_container).AddView(_cropImageView,
                new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        private async void DoneButton_Click(object sender, EventArgs e)
        {
            // Done pressed while the image is still loading does nothing.
            if (_cropImageView == null)
                return;

            try
            {
                // Fractions are used because the frame was set on the reduced display bitmap,
                // while the crop is cut from the full-size one.
                var croppedFile = await SaveCroppedImage(_cropImageView.GetCropRatioRect());

                var intent = new Intent();
                intent.PutStringArrayListExtra(ImagePathListKey, new List<string> { croppedFile.Path });
                SetResult(Result.Ok, intent);
            }
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex, nameof(DoneButton_Click));
            }

            // Finishes whether or not saving worked. On failure no result was set, so the caller
            // sees Result.Canceled.
            Finish();
        }

        /// <param name="cropRatio">The part to keep, as fractions of the image's width and height.</param>
        private async Task<IFile> SaveCroppedImage(SKRect cropRatio)
        {
            using (var fullSize = new BitmapDecoderFromFile(_imageFile).DecodeSkBitmap())
            {
                // Fractions times full-size dimensions, rounded to whole pixels. For example, 0.25
                // to 0.75 of a 4000-pixel width gives columns 1000 to 3000, a 2000-pixel-wide
                // crop.
                var source = SKRectI.Round(new SKRect(cropRatio.Left * fullSize.Width, cropRatio.Top * fullSize.Height,
                    cropRatio.Right * fullSize.Width, cropRatio.Bottom * fullSize.Height));

                using (var cropped = new SKBitmap(source.Width, source.Height))
                {
                    using (var canvas = new SKCanvas(cropped))
                    {
                        // Copies the source rectangle to the new bitmap's origin at 1:1 scale.
                        canvas.DrawBitmap(fullSize, source, SKRect.Create(source.Width, source.Height));
                    }

                    var folder = await FileSystem.Current.GetFolderFromPathAsync(Path.GetDirectoryName(_imageFile.Path));
                    // A new GUID per crop gives each result its own name, so the original and
                    // earlier crops are kept.
                    var file = await folder.CreateFileAsync("crop_" + Guid.NewGuid() + ".jpg", CreationCollisionOption.ReplaceExisting);
                    await cropped.WriteToFile(file, GlobalConstants.JpegExportQuality);
                    return file;
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Both fields are null when loading failed, hence the null checks.
            _cropImageView?.Dispose();
            _displayedBitmap?.Dispose();
        }
    }
}
