// Stand-in for Android.Graphics.Drawables (Mono.Android): Drawable, BitmapDrawable, ColorDrawable,
// GradientDrawable (XML <shape>) and AnimationDrawable (XML <animation-list>), drawing through Canvas.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; private set; } = new Rect();
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
		public virtual int Alpha { get; set; } = 255;
		public ColorFilter ColorFilter { get; private set; }

		public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
		public void SetColorFilter(ColorFilter filter) => ColorFilter = filter;
		public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
		public void ClearColorFilter() => ColorFilter = null;
		public virtual void SetAlpha(int alpha) => Alpha = alpha;
		public abstract void Draw(Canvas canvas);
		public virtual Drawable Mutate() => this;
		/// <summary>
		/// An empty body. Android asks the drawable's callback, usually its view, to redraw, but
		/// here nothing is redrawn or notified.
		/// </summary>
		public void InvalidateSelf() { }
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;

		public override void Draw(Canvas canvas)
		{
			if (Bitmap?.SKBitmap == null) return;
			using (var paint = new SKPaint { FilterQuality = SKFilterQuality.Medium, Color = SKColors.Black.WithAlpha((byte)Alpha), ColorFilter = ColorFilter?.SKColorFilter })
				canvas.SKCanvas.DrawBitmap(Bitmap.SKBitmap, SKRect.Create(Bounds.Left, Bounds.Top, Bounds.Width(), Bounds.Height()), paint);
		}
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable() { }
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }

		public override void Draw(Canvas canvas)
		{
			var c = Color;
			using (var paint = new SKPaint { Color = new SKColor(c.R, c.G, c.B, (byte)(c.A * Alpha / 255)) })
				canvas.SKCanvas.DrawRect(SKRect.Create(Bounds.Left, Bounds.Top, Bounds.Width(), Bounds.Height()), paint);
		}
	}

	/// <summary>A rectangle or oval filled with one colour, optionally stroked and rounded (XML &lt;shape&gt;).</summary>
	public class GradientDrawable : Drawable
	{
		public const int Rectangle = 0, Oval = 1;
		int _shape;
		Color? _fill;
		Color? _stroke;
		int _strokeWidth;
		float _radius;
		int _w = -1, _h = -1;

		public GradientDrawable() { }
		public void SetShape(int shape) => _shape = shape;
		public void SetColor(int argb) => _fill = new Color(argb);
		public void SetColor(Color color) => _fill = color;
		public void SetStroke(int width, Color color) { _strokeWidth = width; _stroke = color; }
		public void SetCornerRadius(float radius) => _radius = radius;
		public void SetSize(int width, int height) { _w = width; _h = height; }
		public Color? FillColor => _fill;
		public override int IntrinsicWidth => _w;
		public override int IntrinsicHeight => _h;

		public override void Draw(Canvas canvas)
		{
			var r = SKRect.Create(Bounds.Left, Bounds.Top, Bounds.Width(), Bounds.Height());
			void Paint(Color c, SKPaintStyle style, float inset)
			{
				using (var p = new SKPaint { IsAntialias = true, Style = style, StrokeWidth = _strokeWidth, Color = new SKColor(c.R, c.G, c.B, (byte)(c.A * Alpha / 255)) })
				{
					var rr = r;
					rr.Inflate(-inset, -inset);
					if (_shape == Oval) canvas.SKCanvas.DrawOval(rr, p);
					else canvas.SKCanvas.DrawRoundRect(rr, _radius, _radius, p);
				}
			}
			if (_fill.HasValue) Paint(_fill.Value, SKPaintStyle.Fill, 0);
			if (_stroke.HasValue && _strokeWidth > 0) Paint(_stroke.Value, SKPaintStyle.Stroke, _strokeWidth / 2f);
		}
	}

	/// <summary>Frame animation; shows its first frame (frames don't advance without a screen clock).</summary>
	public class AnimationDrawable : Drawable
	{
		readonly List<(Drawable frame, int duration)> _frames = new List<(Drawable, int)>();
		public void AddFrame(Drawable frame, int duration) => _frames.Add((frame, duration));
		public int NumberOfFrames => _frames.Count;
		public bool IsRunning { get; private set; }
		public bool OneShot { get; set; }
		public void Start() => IsRunning = true;
		public void Stop() => IsRunning = false;
		public override int IntrinsicWidth => _frames.Count > 0 ? _frames[0].frame.IntrinsicWidth : -1;
		public override int IntrinsicHeight => _frames.Count > 0 ? _frames[0].frame.IntrinsicHeight : -1;

		public override void Draw(Canvas canvas)
		{
			if (_frames.Count == 0) return;
			var f = _frames[0].frame;
			f.SetBounds(Bounds.Left, Bounds.Top, Bounds.Right, Bounds.Bottom);
			f.Draw(canvas);
		}
	}

	/// <summary>A drawable read from XML that this stand-in doesn't paint (vectors, selectors...).</summary>
	public class PlaceholderDrawable : Drawable
	{
		public PlaceholderDrawable(string kind) { Kind = kind; }
		public string Kind { get; }
		public override void Draw(Canvas canvas) { }
	}
}
