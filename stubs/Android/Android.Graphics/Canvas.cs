// Stand-in for Android.Graphics.Canvas, Paint, Path, Matrix, shaders, PorterDuff and Typeface
// (Mono.Android), handing every call on to SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
	public class Canvas : Java.Lang.Object
	{
		public SKCanvas SKCanvas { get; private set; }
		int _width, _height;

		public Canvas(Bitmap bitmap) { SetBitmap(bitmap); }
		public Canvas(SKCanvas canvas, int width, int height) { SKCanvas = canvas; _width = width; _height = height; }

		public void SetBitmap(Bitmap bitmap)
		{
			SKCanvas?.Dispose();
			// The bitmap's mutability is not checked, so an immutable bitmap can be drawn into;
			// Android throws IllegalStateException for one.
			SKCanvas = new SKCanvas(bitmap.SKBitmap);
			_width = bitmap.Width;
			_height = bitmap.Height;
		}

		public int Width => _width;
		public int Height => _height;

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => SKCanvas.DrawBitmap(bitmap.SKBitmap, left, top, paint?.SKPaint);
		public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) => SKCanvas.DrawBitmap(bitmap.SKBitmap, ToSK(src, bitmap), dst.ToSK(), paint?.SKPaint);
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) => SKCanvas.DrawBitmap(bitmap.SKBitmap, ToSK(src, bitmap), SKRect.Create(dst.Left, dst.Top, dst.Width(), dst.Height()), paint?.SKPaint);

		public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
		{
			SKCanvas.Save();
			var m = matrix.SKMatrix;
			SKCanvas.Concat(ref m);
			SKCanvas.DrawBitmap(bitmap.SKBitmap, 0, 0, paint?.SKPaint);
			SKCanvas.Restore();
		}

		static SKRect ToSK(Rect src, Bitmap b) => src == null ? SKRect.Create(0, 0, b.Width, b.Height) : SKRect.Create(src.Left, src.Top, src.Width(), src.Height());

		public void DrawRect(float left, float top, float right, float bottom, Paint paint) => SKCanvas.DrawRect(new SKRect(left, top, right, bottom), paint.SKPaint);
		public void DrawRect(RectF rect, Paint paint) => SKCanvas.DrawRect(rect.ToSK(), paint.SKPaint);
		public void DrawRect(Rect r, Paint paint) => SKCanvas.DrawRect(new SKRect(r.Left, r.Top, r.Right, r.Bottom), paint.SKPaint);
		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) => SKCanvas.DrawRoundRect(rect.ToSK(), rx, ry, paint.SKPaint);
		public void DrawCircle(float cx, float cy, float radius, Paint paint) => SKCanvas.DrawCircle(cx, cy, radius, paint.SKPaint);
		public void DrawOval(RectF oval, Paint paint) => SKCanvas.DrawOval(oval.ToSK(), paint.SKPaint);
		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) => SKCanvas.DrawLine(startX, startY, stopX, stopY, paint.SKPaint);
		public void DrawPath(Path path, Paint paint) => SKCanvas.DrawPath(path.SKPath, paint.SKPaint);
		/// <summary>
		/// A null text draws nothing, where Android throws.
		/// </summary>
		public void DrawText(string text, float x, float y, Paint paint) => SKCanvas.DrawText(text ?? "", x, y, paint.SKPaint);
		public void DrawColor(Color color) => SKCanvas.DrawColor(new SKColor((uint)color.ToArgb()), SKBlendMode.SrcOver);
		public void DrawColor(Color color, PorterDuff.Mode mode) => SKCanvas.DrawColor(new SKColor((uint)color.ToArgb()), mode.BlendMode);
		public void DrawARGB(int a, int r, int g, int b) => SKCanvas.DrawColor(new SKColor((byte)r, (byte)g, (byte)b, (byte)a));

		public int Save() => SKCanvas.Save();
		public int SaveLayerAlpha(RectF bounds, int alpha) => bounds == null ? SKCanvas.SaveLayer(new SKPaint { Color = SKColors.Black.WithAlpha((byte)alpha) }) : SKCanvas.SaveLayer(bounds.ToSK(), new SKPaint { Color = SKColors.Black.WithAlpha((byte)alpha) });
		public void Restore() => SKCanvas.Restore();
		public void RestoreToCount(int count) => SKCanvas.RestoreToCount(count);
		public void Translate(float dx, float dy) => SKCanvas.Translate(dx, dy);
		public void Scale(float sx, float sy) => SKCanvas.Scale(sx, sy);
		public void Scale(float sx, float sy, float px, float py) => SKCanvas.Scale(sx, sy, px, py);
		public void Rotate(float degrees) => SKCanvas.RotateDegrees(degrees);
		public void Rotate(float degrees, float px, float py) => SKCanvas.RotateDegrees(degrees, px, py);
		public void Concat(Matrix matrix) { var m = matrix.SKMatrix; SKCanvas.Concat(ref m); }
		/// <summary>
		/// Always returns true; Android returns false when the resulting clip is empty.
		/// </summary>
		public bool ClipRect(float left, float top, float right, float bottom) { SKCanvas.ClipRect(new SKRect(left, top, right, bottom)); return true; }
		public bool ClipRect(RectF rect) { SKCanvas.ClipRect(rect.ToSK()); return true; }
		public bool ClipRect(Rect r) { SKCanvas.ClipRect(new SKRect(r.Left, r.Top, r.Right, r.Bottom)); return true; }
		public bool ClipPath(Path path) { SKCanvas.ClipPath(path.SKPath, SKClipOperation.Intersect, true); return true; }

		protected override void Dispose(bool disposing)
		{
			if (disposing && SKCanvas != null) { SKCanvas.Flush(); SKCanvas.Dispose(); SKCanvas = null; }
			base.Dispose(disposing);
		}
	}

	internal static class GraphicsExtensions
	{
		internal static SKRect ToSK(this RectF r) => new SKRect(r.Left, r.Top, r.Right, r.Bottom);
	}

	[Flags]
	public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4, UnderlineText = 8, StrikeThruText = 16, FakeBoldText = 32 }

	public class Paint : Java.Lang.Object
	{
		public SKPaint SKPaint { get; } = new SKPaint { Color = SKColors.Black };
		Shader _shader;
		Typeface _typeface;

		public Paint() { }
		public Paint(PaintFlags flags) { Flags = flags; }
		/// <summary>
		/// The color filter is not copied, unlike Android, which copies every setting of the other
		/// paint.
		/// </summary>
		public Paint(Paint other)
		{
			if (other == null) return;
			Flags = other.Flags;
			SKPaint.Color = other.SKPaint.Color;
			SKPaint.Style = other.SKPaint.Style;
			SKPaint.StrokeWidth = other.SKPaint.StrokeWidth;
			SKPaint.BlendMode = other.SKPaint.BlendMode;
			SKPaint.TextSize = other.SKPaint.TextSize;
			SKPaint.TextAlign = other.SKPaint.TextAlign;
			SKPaint.StrokeCap = other.SKPaint.StrokeCap;
			SKPaint.StrokeJoin = other.SKPaint.StrokeJoin;
			SetShader(other._shader);
			SetTypeface(other._typeface);
		}

		public sealed class Style : Java.Lang.Object
		{
			public static readonly Style Fill = new Style(SKPaintStyle.Fill);
			public static readonly Style Stroke = new Style(SKPaintStyle.Stroke);
			public static readonly Style FillAndStroke = new Style(SKPaintStyle.StrokeAndFill);
			Style(SKPaintStyle s) { SKStyle = s; }
			public SKPaintStyle SKStyle { get; }
		}

		public sealed class Align : Java.Lang.Object
		{
			public static readonly Align Left = new Align(SKTextAlign.Left);
			public static readonly Align Center = new Align(SKTextAlign.Center);
			public static readonly Align Right = new Align(SKTextAlign.Right);
			Align(SKTextAlign a) { SKAlign = a; }
			public SKTextAlign SKAlign { get; }
		}

		/// <summary>
		/// Only anti-alias, bitmap filtering and dither are kept; underline, strike-through and
		/// fake-bold flags are dropped on set and never reported, while Android honors them.
		/// </summary>
		public PaintFlags Flags
		{
			get => (SKPaint.IsAntialias ? PaintFlags.AntiAlias : 0) | (SKPaint.FilterQuality != SKFilterQuality.None ? PaintFlags.FilterBitmap : 0) | (SKPaint.IsDither ? PaintFlags.Dither : 0);
			set
			{
				SKPaint.IsAntialias = value.HasFlag(PaintFlags.AntiAlias);
				SKPaint.FilterQuality = value.HasFlag(PaintFlags.FilterBitmap) ? SKFilterQuality.Low : SKFilterQuality.None;
				SKPaint.IsDither = value.HasFlag(PaintFlags.Dither);
			}
		}

		public bool AntiAlias { get => SKPaint.IsAntialias; set => SKPaint.IsAntialias = value; }
		public bool FilterBitmap { get => SKPaint.FilterQuality != SKFilterQuality.None; set => SKPaint.FilterQuality = value ? SKFilterQuality.Low : SKFilterQuality.None; }
		public Color Color { get => new Color(unchecked((int)(uint)SKPaint.Color)); set => SKPaint.Color = new SKColor(unchecked((uint)value.ToArgb())); }
		public int Alpha { get => SKPaint.Color.Alpha; set => SKPaint.Color = SKPaint.Color.WithAlpha((byte)value); }
		public float StrokeWidth { get => SKPaint.StrokeWidth; set => SKPaint.StrokeWidth = value; }
		public float TextSize { get => SKPaint.TextSize; set => SKPaint.TextSize = value; }
		public Typeface Typeface => _typeface;
		public Shader Shader => _shader;

		public void SetStyle(Style style) => SKPaint.Style = style.SKStyle;
		public void SetTextAlign(Align align) => SKPaint.TextAlign = align.SKAlign;
		public void SetARGB(int a, int r, int g, int b) => SKPaint.Color = new SKColor((byte)r, (byte)g, (byte)b, (byte)a);
		/// <summary>
		/// A null text measures 0 here, where Android throws.
		/// </summary>
		public float MeasureText(string text) => SKPaint.MeasureText(text ?? "");

		/// <summary>
		/// The Skia shader is built once here, so a later SetLocalMatrix on the shader does not
		/// reach this paint until SetShader runs again; Android picks up such changes.
		/// </summary>
		public Shader SetShader(Shader shader)
		{
			_shader = shader;
			SKPaint.Shader = shader?.CreateSKShader();
			return shader;
		}

		public Typeface SetTypeface(Typeface typeface)
		{
			_typeface = typeface;
			SKPaint.Typeface = typeface?.SKTypeface;
			return typeface;
		}

		public Xfermode SetXfermode(Xfermode xfermode)
		{
			SKPaint.BlendMode = (xfermode as PorterDuffXfermode)?.Mode.BlendMode ?? SKBlendMode.SrcOver;
			return xfermode;
		}

		public ColorFilter SetColorFilter(ColorFilter filter)
		{
			SKPaint.ColorFilter = filter?.SKColorFilter;
			return filter;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) SKPaint.Dispose();
			base.Dispose(disposing);
		}
	}

	public class Path : Java.Lang.Object
	{
		public SKPath SKPath { get; } = new SKPath();

		public Path() { }
		public Path(Path src) { SKPath.AddPath(src.SKPath); }

		public sealed class Direction : Java.Lang.Object
		{
			public static readonly Direction Cw = new Direction(SKPathDirection.Clockwise);
			public static readonly Direction Ccw = new Direction(SKPathDirection.CounterClockwise);
			Direction(SKPathDirection d) { SKDirection = d; }
			public SKPathDirection SKDirection { get; }
		}

		public bool IsEmpty => SKPath.IsEmpty;
		public void MoveTo(float x, float y) => SKPath.MoveTo(x, y);
		public void LineTo(float x, float y) => SKPath.LineTo(x, y);
		public void QuadTo(float x1, float y1, float x2, float y2) => SKPath.QuadTo(x1, y1, x2, y2);
		public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) => SKPath.CubicTo(x1, y1, x2, y2, x3, y3);
		public void ArcTo(RectF oval, float startAngle, float sweepAngle) => SKPath.ArcTo(oval.ToSK(), startAngle, sweepAngle, false);
		public void ArcTo(RectF oval, float startAngle, float sweepAngle, bool forceMoveTo) => SKPath.ArcTo(oval.ToSK(), startAngle, sweepAngle, forceMoveTo);
		public void AddRect(RectF rect, Direction dir) => SKPath.AddRect(rect.ToSK(), dir.SKDirection);
		public void AddRect(float left, float top, float right, float bottom, Direction dir) => SKPath.AddRect(new SKRect(left, top, right, bottom), dir.SKDirection);
		public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) => SKPath.AddRoundRect(rect.ToSK(), rx, ry, dir.SKDirection);
		public void AddCircle(float x, float y, float radius, Direction dir) => SKPath.AddCircle(x, y, radius, dir.SKDirection);
		public void AddOval(RectF oval, Direction dir) => SKPath.AddOval(oval.ToSK(), dir.SKDirection);
		public void AddPath(Path src) => SKPath.AddPath(src.SKPath);
		public void Close() => SKPath.Close();
		public void Reset() => SKPath.Reset();
		public void Offset(float dx, float dy) => SKPath.Offset(dx, dy);
		public void Transform(Matrix matrix) => SKPath.Transform(matrix.SKMatrix);
		public void ComputeBounds(RectF bounds, bool exact) { var b = exact ? SKPath.TightBounds : SKPath.Bounds; bounds.Set(b.Left, b.Top, b.Right, b.Bottom); }

		protected override void Dispose(bool disposing)
		{
			if (disposing) SKPath.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>3x3 matrix with Android's pre/post semantics over SKMatrix (same value order).</summary>
	public class Matrix : Java.Lang.Object
	{
		public const int MscaleX = 0, MskewX = 1, MtransX = 2, MskewY = 3, MscaleY = 4, MtransY = 5, Mpersp0 = 6, Mpersp1 = 7, Mpersp2 = 8;

		public SKMatrix SKMatrix;

		public Matrix() { SKMatrix = SKMatrix.Identity; }
		public Matrix(Matrix src) { SKMatrix = src?.SKMatrix ?? SKMatrix.Identity; }
		public Matrix(SKMatrix m) { SKMatrix = m; }

		public bool IsIdentity => SKMatrix.IsIdentity;

		void Pre(SKMatrix m) => SKMatrix = SKMatrix.Concat(SKMatrix, m);
		void Post(SKMatrix m) => SKMatrix = SKMatrix.Concat(m, SKMatrix);

		public void Reset() => SKMatrix = SKMatrix.Identity;
		public void Set(Matrix src) => SKMatrix = src?.SKMatrix ?? SKMatrix.Identity;
		public void SetTranslate(float dx, float dy) => SKMatrix = SKMatrix.CreateTranslation(dx, dy);
		public void SetScale(float sx, float sy) => SKMatrix = SKMatrix.CreateScale(sx, sy);
		public void SetScale(float sx, float sy, float px, float py) => SKMatrix = SKMatrix.CreateScale(sx, sy, px, py);
		public void SetRotate(float degrees) => SKMatrix = SKMatrix.CreateRotationDegrees(degrees);
		public void SetRotate(float degrees, float px, float py) => SKMatrix = SKMatrix.CreateRotationDegrees(degrees, px, py);
		public bool PreTranslate(float dx, float dy) { Pre(SKMatrix.CreateTranslation(dx, dy)); return true; }
		public bool PreScale(float sx, float sy) { Pre(SKMatrix.CreateScale(sx, sy)); return true; }
		public bool PreScale(float sx, float sy, float px, float py) { Pre(SKMatrix.CreateScale(sx, sy, px, py)); return true; }
		public bool PreRotate(float degrees) { Pre(SKMatrix.CreateRotationDegrees(degrees)); return true; }
		public bool PreRotate(float degrees, float px, float py) { Pre(SKMatrix.CreateRotationDegrees(degrees, px, py)); return true; }
		public bool PreConcat(Matrix other) { Pre(other.SKMatrix); return true; }
		public bool PostTranslate(float dx, float dy) { Post(SKMatrix.CreateTranslation(dx, dy)); return true; }
		public bool PostScale(float sx, float sy) { Post(SKMatrix.CreateScale(sx, sy)); return true; }
		public bool PostScale(float sx, float sy, float px, float py) { Post(SKMatrix.CreateScale(sx, sy, px, py)); return true; }
		public bool PostRotate(float degrees) { Post(SKMatrix.CreateRotationDegrees(degrees)); return true; }
		public bool PostRotate(float degrees, float px, float py) { Post(SKMatrix.CreateRotationDegrees(degrees, px, py)); return true; }
		public bool PostConcat(Matrix other) { Post(other.SKMatrix); return true; }

		public bool Invert(Matrix inverse)
		{
			if (!SKMatrix.TryInvert(out var inv)) return false;
			inverse.SKMatrix = inv;
			return true;
		}

		public void GetValues(float[] values) => Array.Copy(SKMatrix.Values, values, 9);
		public void SetValues(float[] values) => SKMatrix = new SKMatrix { Values = (float[])values.Clone() };

		/// <summary>Maps pairs (x, y) in place.</summary>
		public void MapPoints(float[] pts)
		{
			for (int i = 0; i + 1 < pts.Length; i += 2)
			{
				var p = SKMatrix.MapPoint(pts[i], pts[i + 1]);
				pts[i] = p.X;
				pts[i + 1] = p.Y;
			}
		}

		public void MapPoints(float[] dst, float[] src)
		{
			Array.Copy(src, dst, Math.Min(src.Length, dst.Length));
			MapPoints(dst);
		}

		public bool MapRect(RectF rect)
		{
			var r = SKMatrix.MapRect(rect.ToSK());
			rect.Set(r.Left, r.Top, r.Right, r.Bottom);
			// Reports false for a 90-degree rotation and true under perspective with no skew;
			// Android returns true only when a rectangle maps to an axis-aligned rectangle, which
			// holds for 90-degree turns but not for perspective.
			return SKMatrix.SkewX == 0 && SKMatrix.SkewY == 0;
		}

		public override string ToString() => "Matrix[" + string.Join(", ", SKMatrix.Values) + "]";
	}

	public class Shader : Java.Lang.Object
	{
		public sealed class TileMode : Java.Lang.Object
		{
			public static readonly TileMode Clamp = new TileMode(SKShaderTileMode.Clamp);
			public static readonly TileMode Repeat = new TileMode(SKShaderTileMode.Repeat);
			public static readonly TileMode Mirror = new TileMode(SKShaderTileMode.Mirror);
			TileMode(SKShaderTileMode m) { SKMode = m; }
			public SKShaderTileMode SKMode { get; }
		}

		protected Matrix LocalMatrix = new Matrix();
		public void SetLocalMatrix(Matrix localM) => LocalMatrix = new Matrix(localM);
		public bool GetLocalMatrix(Matrix localM) { localM.Set(LocalMatrix); return !LocalMatrix.IsIdentity; }
		internal virtual SKShader CreateSKShader() => SKShader.CreateEmpty();
	}

	public class BitmapShader : Shader
	{
		readonly Bitmap _bitmap;
		readonly TileMode _x, _y;
		public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { _bitmap = bitmap; _x = tileX; _y = tileY; }
		internal override SKShader CreateSKShader() => SKShader.CreateBitmap(_bitmap.SKBitmap, _x.SKMode, _y.SKMode, LocalMatrix.SKMatrix);
	}

	public class LinearGradient : Shader
	{
		readonly SKPoint _p0, _p1;
		readonly SKColor[] _colors;
		readonly float[] _positions;
		readonly TileMode _tile;

		public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile)
		{
			_p0 = new SKPoint(x0, y0);
			_p1 = new SKPoint(x1, y1);
			_colors = Array.ConvertAll(colors, c => new SKColor(unchecked((uint)c)));
			_positions = positions;
			_tile = tile;
		}

		public LinearGradient(float x0, float y0, float x1, float y1, int color0, int color1, TileMode tile)
			: this(x0, y0, x1, y1, new[] { color0, color1 }, null, tile) { }

		internal override SKShader CreateSKShader() => SKShader.CreateLinearGradient(_p0, _p1, _colors, _positions, _tile.SKMode, LocalMatrix.SKMatrix);
	}

	public static class PorterDuff
	{
		/// <summary>
		/// Android's Xor, Darken, Lighten, Overlay and Add modes have no counterpart here.
		/// </summary>
		public sealed class Mode : Java.Lang.Object
		{
			public static readonly Mode Clear = new Mode(SKBlendMode.Clear);
			public static readonly Mode Src = new Mode(SKBlendMode.Src);
			public static readonly Mode Dst = new Mode(SKBlendMode.Dst);
			public static readonly Mode SrcOver = new Mode(SKBlendMode.SrcOver);
			public static readonly Mode DstOver = new Mode(SKBlendMode.DstOver);
			public static readonly Mode SrcIn = new Mode(SKBlendMode.SrcIn);
			public static readonly Mode DstIn = new Mode(SKBlendMode.DstIn);
			public static readonly Mode SrcOut = new Mode(SKBlendMode.SrcOut);
			public static readonly Mode DstOut = new Mode(SKBlendMode.DstOut);
			public static readonly Mode SrcAtop = new Mode(SKBlendMode.SrcATop);
			public static readonly Mode DstAtop = new Mode(SKBlendMode.DstATop);
			public static readonly Mode Multiply = new Mode(SKBlendMode.Modulate);
			public static readonly Mode Screen = new Mode(SKBlendMode.Screen);
			Mode(SKBlendMode m) { BlendMode = m; }
			public SKBlendMode BlendMode { get; }
		}
	}

	public class Xfermode : Java.Lang.Object { }

	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode(PorterDuff.Mode mode) { Mode = mode; }
		public PorterDuff.Mode Mode { get; }
	}

	public class ColorFilter : Java.Lang.Object
	{
		internal SKColorFilter SKColorFilter { get; set; }
	}

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
		{
			SKColorFilter = SKColorFilter.CreateBlendMode(new SKColor(unchecked((uint)color.ToArgb())), mode.BlendMode);
		}
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		public SKTypeface SKTypeface { get; }
		public TypefaceStyle Style { get; }

		Typeface(SKTypeface tf, TypefaceStyle style) { SKTypeface = tf; Style = style; }

		public static readonly Typeface Default = new Typeface(SKTypeface.Default, TypefaceStyle.Normal);
		public static readonly Typeface DefaultBold = Create((Typeface)null, TypefaceStyle.Bold);
		public static readonly Typeface SansSerif = Create("sans-serif", TypefaceStyle.Normal);
		public static readonly Typeface Monospace = Create("monospace", TypefaceStyle.Normal);

		static SKFontStyle ToSK(TypefaceStyle s) =>
			s == TypefaceStyle.Bold ? SKFontStyle.Bold : s == TypefaceStyle.Italic ? SKFontStyle.Italic : s == TypefaceStyle.BoldItalic ? SKFontStyle.BoldItalic : SKFontStyle.Normal;

		public bool IsBold => Style == TypefaceStyle.Bold || Style == TypefaceStyle.BoldItalic;
		public bool IsItalic => Style == TypefaceStyle.Italic || Style == TypefaceStyle.BoldItalic;

		public static Typeface Create(Typeface family, TypefaceStyle style)
		{
			var familyName = family?.SKTypeface?.FamilyName;
			return new Typeface(SKTypeface.FromFamilyName(familyName, ToSK(style)) ?? SKTypeface.Default, style);
		}

		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(SKTypeface.FromFamilyName(familyName, ToSK(style)) ?? SKTypeface.Default, style);

		public static Typeface DefaultFromStyle(TypefaceStyle style) => Create((Typeface)null, style);

		/// <summary>Loads a font file from the app's Assets folder.</summary>
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
		{
			using (var s = mgr.Open(path))
			{
				var ms = new MemoryStream();
				s.CopyTo(ms);
				ms.Position = 0;
				var tf = SKTypeface.FromStream(ms);
				if (tf == null) throw new Java.Lang.RuntimeException("native typeface cannot be made: " + path);
				return new Typeface(tf, TypefaceStyle.Normal);
			}
		}

		public static Typeface CreateFromFile(string path)
		{
			var tf = SKTypeface.FromFile(path);
			if (tf == null) throw new Java.Lang.RuntimeException("native typeface cannot be made: " + path);
			return new Typeface(tf, TypefaceStyle.Normal);
		}
	}
}
