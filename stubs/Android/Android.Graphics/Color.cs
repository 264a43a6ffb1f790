// Stand-in for Android.Graphics.Color, Point/PointF and Rect/RectF (Mono.Android).
using System;
using System.Globalization;

namespace Android.Graphics
{
	/// <summary>An ARGB colour (same packing as Android's int colours: 0xAARRGGBB).</summary>
	public struct Color : IEquatable<Color>
	{
		uint _argb;

		public Color(int argb) { _argb = unchecked((uint)argb); }
		public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
		public Color(byte r, byte g, byte b, byte a) { _argb = ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b; }
		public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b, (byte)255) { }
		public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a) { }

		public byte A { get => (byte)(_argb >> 24); set => _argb = (_argb & 0x00FFFFFF) | ((uint)value << 24); }
		public byte R { get => (byte)(_argb >> 16); set => _argb = (_argb & 0xFF00FFFF) | ((uint)value << 16); }
		public byte G { get => (byte)(_argb >> 8); set => _argb = (_argb & 0xFFFF00FF) | ((uint)value << 8); }
		public byte B { get => (byte)_argb; set => _argb = (_argb & 0xFFFFFF00) | value; }

		public int ToArgb() => unchecked((int)_argb);

		public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);
		public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue, 255);
		public static int GetAlphaComponent(int color) => (color >> 24) & 0xFF;
		public static int GetRedComponent(int color) => (color >> 16) & 0xFF;
		public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;
		public static int GetBlueComponent(int color) => color & 0xFF;

		/// <summary>Parses #RRGGBB, #AARRGGBB, #RGB, #ARGB or a few colour names.</summary>
		public static Color ParseColor(string colorString)
		{
			var s = colorString.Trim();
			if (s.StartsWith("#"))
			{
				s = s.Substring(1);
				// Three- and four-digit forms are widened here by doubling each digit, so #F80
				// becomes FF8800, but Android's ParseColor accepts only #RRGGBB and #AARRGGBB and
				// throws on these.
				if (s.Length == 3 || s.Length == 4)
				{
					var expanded = "";
					foreach (var ch in s) expanded += new string(ch, 2);
					s = expanded;
				}
				uint v = uint.Parse(s, NumberStyles.HexNumber);
				if (s.Length == 6) v |= 0xFF000000;
				else if (s.Length != 8) throw new ArgumentException("Unknown color " + colorString);
				return new Color(unchecked((int)v));
			}
			// Only these names resolve here. Names such as cyan, magenta or yellow, which
			// Android's ParseColor accepts, throw an ArgumentException instead.
			switch (s.ToLowerInvariant())
			{
				case "black": return Black;
				case "white": return White;
				case "red": return Red;
				case "green": return Green;
				case "blue": return Blue;
				case "gray": case "grey": return Gray;
				case "transparent": return Transparent;
			}
			throw new ArgumentException("Unknown color " + colorString);
		}

		public static implicit operator int(Color c) => c.ToArgb();

		public static Color Transparent => new Color(0);
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Green => new Color(unchecked((int)0xFF00FF00));
		public static Color Blue => new Color(unchecked((int)0xFF0000FF));
		public static Color Gray => new Color(unchecked((int)0xFF888888));
		public static Color DarkGray => new Color(unchecked((int)0xFF444444));
		public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
		public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));
		public static Color GreenYellow => new Color(unchecked((int)0xFFADFF2F));

		public bool Equals(Color other) => _argb == other._argb;
		public override bool Equals(object obj) => obj is Color c && Equals(c);
		public override int GetHashCode() => (int)_argb;
		public static bool operator ==(Color a, Color b) => a._argb == b._argb;
		public static bool operator !=(Color a, Color b) => a._argb != b._argb;
		public override string ToString() => "#" + _argb.ToString("X8");
	}

	public class Point : Java.Lang.Object
	{
		public Point() { }
		public Point(int x, int y) { X = x; Y = y; }
		public int X { get; set; }
		public int Y { get; set; }
		public void Set(int x, int y) { X = x; Y = y; }
	}

	public class PointF : Java.Lang.Object
	{
		public PointF() { }
		public PointF(float x, float y) { X = x; Y = y; }
		public float X { get; set; }
		public float Y { get; set; }
		public void Set(float x, float y) { X = x; Y = y; }
		public override string ToString() => $"PointF({X}, {Y})";
	}

	public class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
		/// <summary>
		/// A null source throws here, whereas Android's copy constructor gives an all-zero
		/// rectangle.
		/// </summary>
		public Rect(Rect r) { Set(r.Left, r.Top, r.Right, r.Bottom); }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
		/// <summary>
		/// Integer division truncates toward zero, while Android's centre uses a right shift, which
		/// floors: for Left -3 and Right 0 this gives -1 where Android gives -2.
		/// </summary>
		public int CenterX() => (Left + Right) / 2;
		public int CenterY() => (Top + Bottom) / 2;
		public bool IsEmpty => Left >= Right || Top >= Bottom;
		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;
		public void Offset(int dx, int dy) { Left += dx; Right += dx; Top += dy; Bottom += dy; }
		public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
	}

	public class RectF : Java.Lang.Object
	{
		public RectF() { }
		public RectF(float left, float top, float right, float bottom) { Set(left, top, right, bottom); }
		public RectF(Rect r) { Set(r.Left, r.Top, r.Right, r.Bottom); }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		public float Width() => Right - Left;
		public float Height() => Bottom - Top;
		public float CenterX() => (Left + Right) / 2;
		public float CenterY() => (Top + Bottom) / 2;
		public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public bool Contains(float x, float y) => x >= Left && x < Right && y >= Top && y < Bottom;
		public void Offset(float dx, float dy) { Left += dx; Right += dx; Top += dy; Bottom += dy; }
		public void OffsetTo(float newLeft, float newTop) => Offset(newLeft - Left, newTop - Top);
		public void Inset(float dx, float dy) { Left += dx; Right -= dx; Top += dy; Bottom -= dy; }
		public void Set(RectF src) => Set(src.Left, src.Top, src.Right, src.Bottom);
		public bool IsEmpty => Left >= Right || Top >= Bottom;
		public override string ToString() => $"RectF({Left}, {Top} - {Right}, {Bottom})";
	}
}
