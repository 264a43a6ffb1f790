// Stand-in for SkiaSharp.Views.Android: SKCanvasView (paints through a real SKSurface each time it
// is drawn), SKPaintSurfaceEventArgs, and the Android <-> SkiaSharp conversions (AndroidExtensions).
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using SkiaSharp;

namespace SkiaSharp.Views.Android
{
	public class SKPaintSurfaceEventArgs : EventArgs
	{
		public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info) : this(surface, info, info) { }
		public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info, SKImageInfo rawInfo) { Surface = surface; Info = info; RawInfo = rawInfo; }
		public SKSurface Surface { get; }
		public SKImageInfo Info { get; }
		public SKImageInfo RawInfo { get; }
	}

	public class SKCanvasView : View
	{
		bool _ignorePixelScaling;

		public SKCanvasView(Context context) : base(context) { }
		public SKCanvasView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public SKCanvasView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected SKCanvasView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

		public bool IgnorePixelScaling { get => _ignorePixelScaling; set { _ignorePixelScaling = value; Invalidate(); } }

		public SKSize CanvasSize
		{
			get
			{
				float s = _ignorePixelScaling ? Resources.DisplayMetrics.Density : 1;
				return new SKSize(Width / s, Height / s);
			}
		}

		/// <summary>Renders into an SKSurface of the view's size (dp-sized when IgnorePixelScaling), then
		/// draws that surface onto the Android canvas.</summary>
		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);
			if (Width <= 0 || Height <= 0 || Visibility != ViewStates.Visible) return;
			float scale = _ignorePixelScaling ? Resources.DisplayMetrics.Density : 1;
			// When IgnorePixelScaling is set, this stub paints into a surface of dp size and then
			// stretches the snapshot over the whole view, so the drawing has fewer pixels than the
			// view; SkiaSharp instead makes a surface of the full pixel size and scales its canvas
			// by the density.
			var info = new SKImageInfo((int)(Width / scale), (int)(Height / scale), SKColorType.Bgra8888, SKAlphaType.Premul);
			if (info.Width <= 0 || info.Height <= 0) return;
			using (var surface = SKSurface.Create(info))
			{
				surface.Canvas.Clear(SKColors.Transparent);
#pragma warning disable CS0618
				OnDraw(surface, info);
#pragma warning restore CS0618
				// In this stub RawInfo is the same as Info; in SkiaSharp, RawInfo gives the full
				// pixel size while Info gives the dp size when pixel scaling is ignored.
				OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
				surface.Canvas.Flush();
				using (var image = surface.Snapshot())
				using (var paint = new SKPaint { FilterQuality = SKFilterQuality.Medium })
					canvas.SKCanvas.DrawImage(image, SKRect.Create(0, 0, Width, Height), paint);
			}
		}

		protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

		[Obsolete("Use OnPaintSurface(SKPaintSurfaceEventArgs) instead.")]
		protected virtual void OnDraw(SKSurface surface, SKImageInfo info) { }
	}

	public static class AndroidExtensions
	{
		public static SKPoint ToSKPoint(this PointF point) => new SKPoint(point.X, point.Y);
		public static PointF ToPointF(this SKPoint point) => new PointF(point.X, point.Y);
		public static SKPointI ToSKPointI(this Point point) => new SKPointI(point.X, point.Y);
		public static SKRect ToSKRect(this RectF rect) => new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
		public static RectF ToRectF(this SKRect rect) => new RectF(rect.Left, rect.Top, rect.Right, rect.Bottom);
		public static SKRectI ToSKRectI(this Rect rect) => new SKRectI(rect.Left, rect.Top, rect.Right, rect.Bottom);
		public static Rect ToRect(this SKRectI rect) => new Rect(rect.Left, rect.Top, rect.Right, rect.Bottom);
		public static SKColor ToSKColor(this Color color) => new SKColor(color.R, color.G, color.B, color.A);
		public static Color ToColor(this SKColor color) => new Color(color.Red, color.Green, color.Blue, color.Alpha);
		public static SKMatrix ToSKMatrix(this Matrix matrix) => matrix.SKMatrix;
		public static Matrix ToMatrix(this SKMatrix matrix) => new Matrix(matrix);

		/// <summary>A copy of the bitmap's pixels as an SKBitmap (BGRA premultiplied).</summary>
		public static SKBitmap ToSKBitmap(this Bitmap bitmap) => bitmap.SKBitmap.Copy(SKColorType.Bgra8888);
		public static SKImage ToSKImage(this Bitmap bitmap) => SKImage.FromBitmap(bitmap.SKBitmap);
		public static Bitmap ToBitmap(this SKBitmap skiaBitmap) => new Bitmap(skiaBitmap.Copy(SKColorType.Bgra8888));
		public static Bitmap ToBitmap(this SKImage skiaImage) => new Bitmap(SKBitmap.FromImage(skiaImage));
		public static Bitmap ToBitmap(this SKPicture picture, SKSizeI dimensions)
		{
			var bmp = new SKBitmap(dimensions.Width, dimensions.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
			using (var c = new SKCanvas(bmp)) { c.Clear(SKColors.Transparent); c.DrawPicture(picture); }
			return new Bitmap(bmp);
		}
	}
}
