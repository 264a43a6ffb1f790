/*
 * View helpers for finding ancestors and children, mapping points, wiring clicks, setting color
 * filters and rendering a view into a bitmap. RenderToBitmap sizes an output bitmap from the view
 * and a resolution bound. Below API 26 it draws the view into that bitmap through a scaled Canvas.
 * From API 26 up it asks PixelCopy to copy the view's area of the window and awaits a
 * TaskCompletionSource that PixelCopyFinishListener completes. A failed copy surfaces as a
 * PixelCopyException carrying the result code.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Portable.Geometry;
using Android.App;
using Matrix = Android.Graphics.Matrix;
using PointF = Galdaria.Common.Portable.Geometry.PointF;
using static Android.OS.Build.VERSION;

namespace Galdaria.Common.Platform.Extensions
{
    public static class ViewExtensions
    {
        public static T GetParentForView<T>(this View view) where T : View
        {
            var parent = view.Parent;
            // Walks up the parent chain and returns the nearest ancestor of type T, or null when
            // the root is reached without a match.
            while (!(parent is T) && parent != null)
            {
                parent = parent.Parent;
            }
            return parent as T;
        }
        public static PointF TransformPointByMatrix(this View sender, PointF p)
        {
            Matrix invertedMatrix=new Matrix();
            // Uses the inverse of the view's own transform matrix to map the point.
            sender.Matrix.Invert(invertedMatrix);
            return invertedMatrix.TransformPoint(p);
        }
        public static PointF GetLocationOnScreen(this View sender)
        {
            var array = new int[2];
            sender.GetLocationOnScreen(array);
            return new PointF(array[0], array[1]);
        }
        public static Button FindButton(this View a, int id)
        {
            return a.FindViewById<Button>(id);
        }
        public static ImageButton FindImageButton(this View a, int id)
        {
            return a.FindViewById<ImageButton>(id);
        }
        public static ImageView FindImageView(this View a, int id)
        {
            return a.FindViewById<ImageView>(id);
        }
        public static void OnClick(this View v, Action a)
        {
            // The action is captured when the handler is added, and a null action makes the click
            // do nothing.
            v.Click += (s, e) => a?.Invoke();
        }
        public static void SetWhiteColorFilter(this ImageButton imageButton)
        {
            imageButton.SetColorFilter(Color.Argb(255, 255, 255, 255));
        }
        public static void SetDarkBackgroundColorFilter(this ImageButton imageButton)
        {
            imageButton.SetColorFilter(Color.Argb(255, 149, 155, 172));
        }

        public class PixelCopyException : Exception
        {
            public PixelCopyResult Result { get; }

            public PixelCopyException(PixelCopyResult result) : base($"PixelCopy error {result}")
            {
                Result = result;
            }
        }

        public static async System.Threading.Tasks.Task<Bitmap> RenderToBitmap(this View view, Activity activity, int resolution)
        {
            // work out the scale to keep the smallest side within a bound - this keeps the aspect ratio
            var scale = System.Math.Min(((float)resolution / view.Width), ((float)resolution / view.Height));

            // For example, a 400x200 view with resolution 100 gives a scale of min(0.25, 0.5) =
            // 0.25 and a 100x50 bitmap, so the larger side lands on the bound.
            var outputBitmap = Bitmap.CreateBitmap(
                (int)(view.Width * scale),
                (int)(view.Height * scale),
                Bitmap.Config.Argb8888);

            // PixelCopy from a window is available only from API 26, so older devices fall back to
            // drawing the view directly.
            if ((int)SdkInt < 26)
            {
                return PreSdk26BitmapExport(view, scale, outputBitmap);
            }
            
            return await Sdk26AndAbovePixelCopyBitmapExport(view, activity, outputBitmap);
        }

        private static async System.Threading.Tasks.Task<Bitmap> Sdk26AndAbovePixelCopyBitmapExport(View view, Activity activity, Bitmap returnedBitmap)
        {
            // Note: using PixelCopy to handle the background correctly.
            view.ClearFocus();
            view.Pressed = false;
            var taskCompletionSource = new System.Threading.Tasks.TaskCompletionSource<PixelCopyResult>();
            var viewPos = new int[2];
            view.GetLocationInWindow(viewPos);
            // The source rect is the view's position in the window extended by its size times its
            // scale, and PixelCopy scales that area into the output bitmap.
            var rect = new Rect(viewPos[0], viewPos[1], (int)(viewPos[0] + view.Width * view.ScaleX), (int)(viewPos[1] + view.Height * view.ScaleY));
            // The listener callback runs on the main looper and completes the task awaited on the
            // next line.
            PixelCopy.Request(activity.Window, rect, returnedBitmap, new PixelCopyFinishListener(taskCompletionSource), new Handler(Looper.MainLooper));
            var result = await taskCompletionSource.Task;
            if (result == PixelCopyResult.Success)
            {
                return returnedBitmap;
            }
            throw new PixelCopyException(result);
        }

        private static Bitmap PreSdk26BitmapExport(View view, float scale, Bitmap returnedBitmap)
        {
            var canvas = new Canvas(returnedBitmap);
            view.ClearFocus();
            view.Pressed = false;

            // The drawing-cache settings are saved, changed for this draw and restored afterwards,
            // so the view is left as it was found.
            var willNotCache = view.WillNotCacheDrawing();
            view.SetWillNotCacheDrawing(false);

            var color = view.DrawingCacheBackgroundColor;
            view.DrawingCacheBackgroundColor = Color.Black;

            view.DrawingCacheQuality = DrawingCacheQuality.High;

            // Scaling the canvas fits the full-size drawing of the view onto the smaller bitmap.
            canvas.Scale(scale, scale);

            view.Draw(canvas);
            view.DestroyDrawingCache();
            view.SetWillNotCacheDrawing(willNotCache);
            view.DrawingCacheBackgroundColor = color;

            return returnedBitmap;
        }
    }

    /// <summary>
    /// Bridges PixelCopy's Java callback to a TaskCompletionSource by converting the integer result
    /// code to PixelCopyResult.
    /// </summary>
    public class PixelCopyFinishListener : Java.Lang.Object, PixelCopy.IOnPixelCopyFinishedListener
    {
        private System.Threading.Tasks.TaskCompletionSource<PixelCopyResult> _tcs;

        public PixelCopyFinishListener(System.Threading.Tasks.TaskCompletionSource<PixelCopyResult> tcs)
        {
            _tcs = tcs;
        }

        public void OnPixelCopyFinished(int copyResult)
        {
            _tcs.SetResult((PixelCopyResult)copyResult);
        }
    }
}
