/*
 * Binds a collage tile's fill to a TexCoordCalculator, holding either a bitmap or a solid color
 * and the paint used to draw it. Gesture callbacks route to that calculator: predefined tiles can
 * be panned and pinched and then animate back inside bounds, while other tiles are always
 * stretched to fill their view. Image transforms swap in a new bitmap and re-fit it when the width
 * changes, and edited bitmaps can be saved as JPEG files in the collage folder and registered as
 * brushes.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Phototastic.Common;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Controls;
using PCLStorage;
using SkiaSharp;
using SkiaSharp.Views.Android;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.StorageFolders;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Controls.CollageControls.Tile
{
    public class TileBrush : ITileBrush, ILoggable, IDisposable
    {
        private const string TileFilePrefix = "tile_";
        private readonly TileControl _view;

        private readonly SKPaint _imagePaint;

        public TexCoordCalculator TexCoordCalculator { get; }

        private SerializableSwitchableImageBrush SwitchBrush => _view.Tile.SwitchableImageBrush;

        private bool IsPredefined => _view.IsPredefined;

        public SKBitmap Bitmap => TexCoordCalculator.Bitmap;

        public Color? Color => TexCoordCalculator.Color;

        public bool IsInit => TexCoordCalculator.IsInit;

        /// <summary>
        /// SKMatrix is a struct, so callers receive a copy of the calculator's current matrix.
        /// </summary>
        public SKMatrix Matrix => TexCoordCalculator._matrix;

        public static string GetTileFileName()
        {
            // Produces names like tile_ followed by a hyphenated GUID and .jpg, so each save gets
            // a distinct file.
            return TileFilePrefix + System.Guid.NewGuid().ToString() + ".jpg";
        }

        public TileBrush(TileControl view, SKPaint imagePaint)
        {
            _view = view;
            _imagePaint = imagePaint;
            TexCoordCalculator = new TexCoordCalculator(_view);
        }

        public void RemoveBrush()
        {
            // Disposes the bitmap and clears both fill sources, which makes IsInit false until a
            // new fill is set.
            TexCoordCalculator.Bitmap?.Dispose();
            TexCoordCalculator.Bitmap = null;
            TexCoordCalculator.Color = null;
        }

        public void InitWithBitmap(SKBitmap bitmap)
        {
            if (bitmap == null)
            {
                RemoveBrush();
                return;
            }
             // Color is left as it was when a bitmap is assigned.
             TexCoordCalculator.Bitmap = bitmap;
        }

        public void InitWithColor(Color? color)
        {
            // A null color is accepted only when a bitmap already exists, in which case the bitmap
            // stays as the fill.
            if (color == null && Bitmap == null) { throw new Exception(); }
            if (color == null) { return; }

            this.TexCoordCalculator.Color = color;
            // A color fill drops the bitmap reference and copies the color into the shared image
            // paint.
            this.TexCoordCalculator.Bitmap = null;
            this._imagePaint.Color = color.Value.ToSKColor();
        }

        public void ManipulationStarted(ManipulationStartedEventArgs e)
        {
            // Stops any settle animation so it does not fight the user's new gesture.
            TexCoordCalculator.CancelRunningAnimation();
        }

        public void ManipulationDelta(ManipulationDeltaEventArgs e)
        {
            // Non-predefined tiles ignore pan and pinch and are re-stretched to the view on every
            // delta.
            if (!IsPredefined)
            {
                TexCoordCalculator.FillViewportWithImage();
                return;
            }

            Vector2 trans = e.DeltaManipulation.Translation.ToVector2();
            PointF center = e.PinchManipulation.Center;
            var scale = e.DeltaManipulation.Scale;
            this.TexCoordCalculator.DeltaTranslateAndScale(trans, scale, center);

            _view.Redraw();
        }

        public void ManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            if (!IsPredefined)
            {
                TexCoordCalculator.FillViewportWithImage();
                return;
            }

            // Once the gesture ends, a predefined tile's texture animates back to cover the view
            // and stay within its edges.
            TexCoordCalculator.AnimateTextureToBounds();
        }

        public void HandleFrameOrImageSizeChange()
        {
            AnimateTextureToBounds();
        }

        public void Dispose()
        {
            TexCoordCalculator.Dispose();
        }

        public async Task SetImageBrushProvider(IImageBrushProvider brush, bool frameOrImageSizeChanged)
        {

        }

        public void AssignBrushToControl()
        {
        }

        public async Task UpdateFill()
        {
        }

        public void AnimateTextureToBounds()
        {
            if (IsPredefined)
                this.TexCoordCalculator.AnimateTextureToBounds();
            else
                this.TexCoordCalculator.FillViewportWithImage();
        }

        public void FitAndCenterTexture()
        {
            this.TexCoordCalculator.FitAndCenterImage();
        }


        public void Transform(ImageTransform imageTransform)
        {
            var oldBitmap = Bitmap;
            var newBitmap = Bitmap.Transform(imageTransform);
            InitWithBitmap(newBitmap);

            // When Transform returns a new bitmap, the old one is disposed after the new one has
            // been installed; a width change (such as from a rotation) re-bounds the texture
            // first.
            if (oldBitmap != newBitmap)
            {
                if (newBitmap.Width != oldBitmap.Width)
                {
                    TexCoordCalculator.AnimateTextureToBounds();
                    HandleFrameOrImageSizeChange();
                }
                oldBitmap.Dispose();
            }

            _view.Redraw();
        }

        public async Task SaveBitmapAsNew(SKBitmap bitmap)
        {
            var newBrush = await SaveAsNewFileAndGetImageBrush(bitmap);

            // With one brush the saved image is added as a second; with several, it replaces the
            // current one.
            if (SwitchBrush.Brushes.Count == 1) SwitchBrush.AddBrush(newBrush);
            else SwitchBrush.ReplaceCurrentBrush(newBrush);
        }

        private async Task<SerializableImageBrushFromFolderKey> SaveAsNewFileAndGetImageBrush(SKBitmap bitmap)
        {
            // The file goes into the collage's storage folder and replaces any file with the same
            // name.
            IFile file = await (await _view.Tile.Collage.State.GetFolder()).CreateFileAsync(GetTileFileName(), CreationCollisionOption.ReplaceExisting);
            await bitmap.WriteToFile(file, GlobalConstants.JpegExportQuality);
            // The brush refers to the file through the storage provider the folder registry
            // returns for its path.
            return new SerializableImageBrushFromFolderKey(FolderRegistry.Current.TryGetStorageFileProvider(file.Path));
        }
    }
}
