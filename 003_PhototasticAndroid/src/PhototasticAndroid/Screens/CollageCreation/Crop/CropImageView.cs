/*
 * Lets the user pick a rectangular part of a bitmap. The crop frame is kept in bitmap pixels.
 * Drawing and hit testing map it to the view through one fit-and-center mapping, and touches are
 * mapped back, so the frame stays tied to the image at any view size. A touch-down chooses whether
 * the gesture moves the frame, drags a corner or does nothing. Each move applies its step in
 * bitmap pixels, clamped to the image and a minimum size, then redraws.
 */
using System;
using Android.Content;
using Android.Views;
using SkiaSharp;
using SkiaSharp.Views.Android;

namespace PhototasticAndroid.Screens.CollageCreation
{
    /// <summary>
    /// Shows an image fitted into the view with a crop frame over it. Dragging inside the frame moves it,
    /// dragging one of its corners resizes it; the frame stays within the image.
    /// </summary>
    public class CropImageView : SKCanvasView
    {
        private enum DragMode { None, Move, TopLeft, TopRight, BottomLeft, BottomRight }

        /// <summary>
        /// Corner hit area as a share of the view's shorter side; the drawn corner dots use a
        /// quarter of it. In a 1000-pixel-wide portrait view the hit box reaches 80 pixels from a
        /// corner each way, and the dots have a 20-pixel radius.
        /// </summary>
        private const float CornerTouchRadiusRatio = 0.08f;
        /// <summary>
        /// The frame can't shrink below this share of the bitmap's width or height: 100 by 50
        /// pixels for a 2000 by 1000 bitmap.
        /// </summary>
        private const float MinCropSizeRatio = 0.05f;

        private readonly SKBitmap _bitmap;
        /// <summary>
        /// Black at alpha 150 of 255 darkens the image outside the frame.
        /// </summary>
        private readonly SKPaint _dimPaint = new SKPaint { Color = new SKColor(0, 0, 0, 150) };
        private readonly SKPaint _framePaint = new SKPaint { Color = SKColors.White, IsStroke = true, StrokeWidth = 3, IsAntialias = true };
        private readonly SKPaint _cornerPaint = new SKPaint { Color = SKColors.White, IsAntialias = true };

        /// <summary>
        /// Set on touch-down and used by every move until the finger lifts or the gesture is
        /// cancelled.
        /// </summary>
        private DragMode _dragMode;
        /// <summary>
        /// Previous touch in bitmap pixels, so each move applies only the step since the last
        /// event.
        /// </summary>
        private SKPoint _lastTouch;

        /// <summary>The crop frame in pixels of the bitmap.</summary>
        public SKRect CropRect { get; private set; }

        public CropImageView(Context context, SKBitmap bitmap) : base(context)
        {
            _bitmap = bitmap;
            // The frame starts as the whole bitmap.
            CropRect = SKRect.Create(bitmap.Width, bitmap.Height);
            Touch += OnTouch;
        }

        /// <summary>The crop frame as fractions (0..1) of the image's width and height.</summary>
        public SKRect GetCropRatioRect()
        {
            // Divides by the bitmap's size. For a 2000 by 1000 bitmap, a frame from (500, 250) to
            // (1500, 750) gives 0.25, 0.25, 0.75, 0.75. This lets a caller apply the frame to
            // another decode of the same image.
            return new SKRect(CropRect.Left / _bitmap.Width, CropRect.Top / _bitmap.Height, CropRect.Right / _bitmap.Width, CropRect.Bottom / _bitmap.Height);
        }

        private float GetScale(float width, float height)
        {
            // The smaller ratio fits the whole bitmap: a 2000 by 1000 bitmap in a 1000 by 1500
            // view gets 0.5.
            return Math.Min(width / _bitmap.Width, height / _bitmap.Height);
        }

        private SKRect GetImageRect(float width, float height)
        {
            var scale = GetScale(width, height);
            var w = _bitmap.Width * scale;
            var h = _bitmap.Height * scale;
            // Centers the scaled image. In that example it is 1000 by 500 at (0, 500), leaving
            // 500-pixel bands above and below.
            return SKRect.Create((width - w) / 2, (height - h) / 2, w, h);
        }

        private SKRect ToView(SKRect rect, float width, float height)
        {
            var imageRect = GetImageRect(width, height);
            var scale = GetScale(width, height);
            return new SKRect(imageRect.Left + rect.Left * scale, imageRect.Top + rect.Top * scale, imageRect.Left + rect.Right * scale, imageRect.Top + rect.Bottom * scale);
        }

        private SKPoint ToImage(float x, float y)
        {
            var imageRect = GetImageRect(Width, Height);
            var scale = GetScale(Width, Height);
            // Inverse of ToView for one point. A touch beside the image gives coordinates outside
            // the bitmap, which Drag clamps back into range.
            return new SKPoint((x - imageRect.Left) / scale, (y - imageRect.Top) / scale);
        }

        protected override void OnDraw(SKSurface surface, SKImageInfo info)
        {
            base.OnDraw(surface, info);

            var canvas = surface.Canvas;
            canvas.Clear(SKColors.Black);
            if (info.Width <= 0 || info.Height <= 0)
                return;

            var imageRect = GetImageRect(info.Width, info.Height);
            canvas.DrawBitmap(_bitmap, imageRect);

            var frame = ToView(CropRect, info.Width, info.Height);
            // Four bands dim the image outside the frame. Full-width strips go above and below the
            // frame, and side strips span only the frame's height, so no area is dimmed twice.
            canvas.DrawRect(new SKRect(imageRect.Left, imageRect.Top, imageRect.Right, frame.Top), _dimPaint);
            canvas.DrawRect(new SKRect(imageRect.Left, frame.Bottom, imageRect.Right, imageRect.Bottom), _dimPaint);
            canvas.DrawRect(new SKRect(imageRect.Left, frame.Top, frame.Left, frame.Bottom), _dimPaint);
            canvas.DrawRect(new SKRect(frame.Right, frame.Top, imageRect.Right, frame.Bottom), _dimPaint);
            canvas.DrawRect(frame, _framePaint);

            var cornerRadius = Math.Min(info.Width, info.Height) * CornerTouchRadiusRatio / 4;
            foreach (var corner in new[] { new SKPoint(frame.Left, frame.Top), new SKPoint(frame.Right, frame.Top), new SKPoint(frame.Left, frame.Bottom), new SKPoint(frame.Right, frame.Bottom) })
            {
                canvas.DrawCircle(corner, cornerRadius, _cornerPaint);
            }
        }

        private void OnTouch(object sender, TouchEventArgs e)
        {
            var x = e.Event.GetX();
            var y = e.Event.GetY();

            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    // The mode is fixed at touch-down. A touch away from the frame and its corners
                    // gives None, and the moves that follow are ignored.
                    _dragMode = HitTest(x, y);
                    _lastTouch = ToImage(x, y);
                    break;
                case MotionEventActions.Move:
                    if (_dragMode != DragMode.None)
                    {
                        var touch = ToImage(x, y);
                        // Steps are in bitmap pixels: at scale 0.5, a finger moving 10 view pixels
                        // moves the frame 20 bitmap pixels.
                        Drag(touch.X - _lastTouch.X, touch.Y - _lastTouch.Y);
                        _lastTouch = touch;
                        Invalidate();
                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    _dragMode = DragMode.None;
                    break;
            }

            // Every event is consumed, including the down, so the view keeps receiving the rest of
            // the gesture.
            e.Handled = true;
        }

        private DragMode HitTest(float x, float y)
        {
            var frame = ToView(CropRect, Width, Height);
            // Corners are tested before the inside, so a touch near a corner resizes even though
            // it also lies in the frame. When corners overlap on a small frame, top-left wins,
            // then top-right, bottom-left and bottom-right.
            var radius = Math.Min(Width, Height) * CornerTouchRadiusRatio;

            // The hit area is a square, not a circle: both distances must be within the radius.
            bool IsNear(float cornerX, float cornerY) => Math.Abs(x - cornerX) <= radius && Math.Abs(y - cornerY) <= radius;

            if (IsNear(frame.Left, frame.Top)) return DragMode.TopLeft;
            if (IsNear(frame.Right, frame.Top)) return DragMode.TopRight;
            if (IsNear(frame.Left, frame.Bottom)) return DragMode.BottomLeft;
            if (IsNear(frame.Right, frame.Bottom)) return DragMode.BottomRight;
            return frame.Contains(x, y) ? DragMode.Move : DragMode.None;
        }

        private void Drag(float dx, float dy)
        {
            var rect = CropRect;
            var minWidth = _bitmap.Width * MinCropSizeRatio;
            var minHeight = _bitmap.Height * MinCropSizeRatio;

            switch (_dragMode)
            {
                case DragMode.Move:
                    // Move clamps the step so the frame keeps its size and stays inside the
                    // bitmap. With Left at 100, a dx of −150 becomes −100.
                    dx = Math.Max(-rect.Left, Math.Min(_bitmap.Width - rect.Right, dx));
                    dy = Math.Max(-rect.Top, Math.Min(_bitmap.Height - rect.Bottom, dy));
                    rect.Offset(dx, dy);
                    break;
                case DragMode.TopLeft:
                    // A corner drag moves only its two edges. Each edge is held within the bitmap
                    // and at least the minimum size from the opposite edge: with Right at 600 and
                    // a 100-pixel minimum, Left stops at 500.
                    rect.Left = Math.Max(0, Math.Min(rect.Right - minWidth, rect.Left + dx));
                    rect.Top = Math.Max(0, Math.Min(rect.Bottom - minHeight, rect.Top + dy));
                    break;
                case DragMode.TopRight:
                    rect.Right = Math.Min(_bitmap.Width, Math.Max(rect.Left + minWidth, rect.Right + dx));
                    rect.Top = Math.Max(0, Math.Min(rect.Bottom - minHeight, rect.Top + dy));
                    break;
                case DragMode.BottomLeft:
                    rect.Left = Math.Max(0, Math.Min(rect.Right - minWidth, rect.Left + dx));
                    rect.Bottom = Math.Min(_bitmap.Height, Math.Max(rect.Top + minHeight, rect.Bottom + dy));
                    break;
                case DragMode.BottomRight:
                    rect.Right = Math.Min(_bitmap.Width, Math.Max(rect.Left + minWidth, rect.Right + dx));
                    rect.Bottom = Math.Min(_bitmap.Height, Math.Max(rect.Top + minHeight, rect.Bottom + dy));
                    break;
            }

            // SKRect is a struct, so the clamped copy must be assigned back for the change to take
            // effect.
            CropRect = rect;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the touch handler and releases the native paints. The bitmap is left to
                // its owner; the crop activity disposes it itself.
                Touch -= OnTouch;
                _dimPaint.Dispose();
                _framePaint.Dispose();
                _cornerPaint.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
