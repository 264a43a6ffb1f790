/*
 * Android Bitmap helpers for copying, masking, releasing and saving as JPEG. CopyPixelsTo and
 * ApplyMask draw onto the target through a Canvas. RecycleAndDispose guards against bitmaps that
 * are null, already released or already recycled. The JPEG helpers compress into a file or a
 * stream, and one writes a new, uniquely named file in the activity's cache directory.
 */
using System;
using System.IO;
using Android.App;
using Android.Graphics;

namespace Galdaria.Common.Platform.Extensions
{
    public static class BitmapExtensions
    {
        /// <summary>
        /// Copies the pixels of one bitmap to another. Dimensions must match.
        /// </summary>
        public static void CopyPixelsTo(this Bitmap source, Bitmap target)
        {
            // Only same-sized bitmaps are supported; any size mismatch throws instead of scaling.
            if (source.Width != target.Width || source.Height != target.Height)
            {
                throw new System.NotImplementedException("todo: draw with matrix");
            }
            using (var targetCanvas = new Canvas(target))
            {
                targetCanvas.DrawBitmap(source, 0, 0, null);
            }
        }

        /// <summary>
        /// Applies the mask to the bitmap. Only the portion corresponding to the mask is kept.
        /// </summary>
        public static void ApplyMask(this Bitmap bitmap, Bitmap mask)
        {
            if (mask == null)
            {
                return;
            }

            using (var paint = new Paint(PaintFlags.AntiAlias))
                using (Canvas canvas = new Canvas(bitmap))
                {
                    // DstIn keeps the bitmap's pixels only where the mask is opaque, weighting
                    // each pixel by the mask's alpha.
                    paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.DstIn));
                    var matrix = new Matrix();
                    // The mask is stretched to cover the whole bitmap; for example, a 100x50 mask
                    // on a 400x200 bitmap gets a scale of 4 on both axes.
                    PointF scaling = new PointF((float)bitmap.Width / mask.Width, (float)bitmap.Height / mask.Height);
                    matrix.SetScale(scaling.X, scaling.Y);
                    canvas.DrawBitmap(mask, matrix, paint);
                    matrix.Dispose();
                }
        }

        public static void RecycleAndDispose(this Bitmap bitmap)
        {
            if(bitmap!=null)
            {
                // Recycle is skipped for a bitmap whose handle is zero or that was already
                // recycled, but Dispose still releases the managed wrapper.
                if(bitmap.Handle != IntPtr.Zero && !bitmap.IsRecycled)
                {
                    bitmap.Recycle();
                }
                bitmap.Dispose();
            }
        }

        public static void SaveAsJpg(this Bitmap bitmap, string path, int quality = 85)
        {
            using (var s = new FileStream(path, FileMode.Create))
            {
                bitmap.SaveAsJpg(s, quality);
            }
        }

        public static void SaveAsJpg(this Bitmap bitmap, System.IO.Stream stream, int quality = 85)
        {
            // Compress as JPEG, no transparency allowed.
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
        }

        public static string ConvertBitmapToJpegAndGetFilePath(this Bitmap bitmap, Activity context)
        {
            // A new GUID in each file name means repeated calls write separate files instead of
            // overwriting earlier ones.
            var imageFilePath = System.IO.Path.Combine(context.CacheDir.AbsolutePath, System.Guid.NewGuid().ToString() + ".jpeg");
            var myStream = new System.IO.FileStream(imageFilePath, FileMode.Create);
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, myStream);
            myStream.Close();
            return imageFilePath;
        }
    }
}
