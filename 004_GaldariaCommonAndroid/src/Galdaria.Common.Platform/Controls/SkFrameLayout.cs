/*
 * Hosts SkiaSharp drawing inside an Android FrameLayout by rendering into a reusable Android
 * Bitmap and drawing that bitmap on each draw pass. OnSizeChanged and the IgnorePixelScaling
 * setter keep the image info matched to the view size, divided by display density when pixel
 * scaling is ignored. OnDraw reallocates the bitmap when its size no longer matches, wraps its
 * locked pixels in an SKSurface, and lets the virtual overload raise PaintSurfaceEvent to paint
 * it. The result is then drawn, stretched back to view size if it was scaled down.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using SkiaSharp;
using SkiaSharp.Views.Android;
using Galdaria.Common.Platform.Extensions;
using SKPaintSurfaceEventArgs = SkiaSharp.Views.Android.SKPaintSurfaceEventArgs;

namespace Galdaria.Common.Platform.Controls
{
    public class SkFrameLayout : FrameLayout
    {
        /// <summary>
        /// Backing pixel store kept across frames and replaced only when its size differs from
        /// info.
        /// </summary>
        Bitmap bitmap;
        SKImageInfo info;
        public SKSize CanvasSize => info.Size;


        bool ignorePixelScaling = false;

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurfaceEvent;

        public SkFrameLayout(Context context) : base(context)
        {
            Initialize();
        }

        public SkFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public SkFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        protected SkFrameLayout(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        void Initialize()
        {
            // Starts at zero size, so nothing is drawn until the first layout sets a real size.
            info = new SKImageInfo(0, 0, SKColorType.Bgra8888, SKAlphaType.Premul);
        }

        public bool IgnorePixelScaling
        {
            get => ignorePixelScaling;
            set
            {
                ignorePixelScaling = value;
                // Recomputes the size now, because changing this flag does not trigger
                // OnSizeChanged.
                UpdateCanvasSize(Width, Height);
                Invalidate();
            }
        }
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            if (info.Width == 0 || info.Height == 0 || Visibility != ViewStates.Visible)
                return;

            // A recycled bitmap has a zero handle, so it is replaced like a missing or wrongly
            // sized one.
            if (bitmap == null || bitmap.Handle == IntPtr.Zero || bitmap.Width != info.Width || bitmap.Height != info.Height)
            {
                FreeBitmap();
                bitmap = Bitmap.CreateBitmap(info.Width, info.Height, Bitmap.Config.Argb8888);
            }

            try
            {
                // The surface writes straight into the bitmap's locked memory; the finally block
                // unlocks it even if a paint handler throws.
                using (var surface = SKSurface.Create(info, bitmap.LockPixels(), info.RowBytes))
                {
                    OnDraw(surface, info);
                    // Flushes pending drawing into the pixels before the surface is disposed and
                    // the pixels are unlocked.
                    surface.Canvas.Flush();
                }
            }
            finally
            {
                bitmap.UnlockPixels();
            }


            // With density 2 and a 400x300 view, the 200x150 bitmap is stretched to fill 400x300.
            if (IgnorePixelScaling)
                canvas.DrawBitmap(bitmap, info.Rect.ToRect(), new RectF(0, 0, this.Width, this.Height), null);
            else
                canvas.DrawBitmap(bitmap, 0, 0, null);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            UpdateCanvasSize(w, h);
        }

        private void UpdateCanvasSize(int w, int h)
        {
            if (IgnorePixelScaling)
            {
                float scale = this.Resources.DisplayMetrics.Density;
                // Integer truncation applies: a 301-pixel width at density 2 gives 150.
                info.Width = (int)(w / scale);
                info.Height = (int)(h / scale);
            }
            else
            {
                info.Width = w;
                info.Height = h;
            }
        }

        protected virtual void OnDraw(SKSurface surface, SKImageInfo info)
        {
            PaintSurfaceEvent?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            FreeBitmap();
            // Drops subscribers so the disposed view no longer references them.
            PaintSurfaceEvent = null;
        }

        private void FreeBitmap()
        {
            bitmap.RecycleAndDispose();
            bitmap = null;
        }
    }
}
