// Stand-in for SkiaSharp.Extended.Svg's SKSvg: reads an SVG document into an SKPicture. Covers the
// shapes of simple art: svg/g/path/rect/circle/ellipse/line/polyline/polygon with fill, stroke,
// opacity and transform attributes (or style="..."); gradients, text and CSS classes are not drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SkiaSharp.Extended.Svg
{
	public class SKSvg
	{
		public SKSvg() { }
		public SKPicture Picture { get; private set; }
		public SKSize CanvasSize { get; private set; }
		public SKRect ViewBox { get; private set; }

		public SKPicture Load(string filename) { using (var s = File.OpenRead(filename)) return Load(s); }

		public SKPicture Load(Stream stream)
		{
			var root = XDocument.Load(stream).Root;
			var vb = Numbers((string)root.Attribute("viewBox"));
			float w = Length((string)root.Attribute("width"), vb.Length == 4 ? vb[2] : 300);
			float h = Length((string)root.Attribute("height"), vb.Length == 4 ? vb[3] : 150);
			CanvasSize = new SKSize(w, h);
			ViewBox = vb.Length == 4 ? SKRect.Create(vb[0], vb[1], vb[2], vb[3]) : SKRect.Create(0, 0, w, h);
			using (var recorder = new SKPictureRecorder())
			{
				var canvas = recorder.BeginRecording(SKRect.Create(CanvasSize));
				canvas.Scale(w / ViewBox.Width, h / ViewBox.Height);
				canvas.Translate(-ViewBox.Left, -ViewBox.Top);
				DrawChildren(canvas, root, new Style());
				Picture = recorder.EndRecording();
			}
			return Picture;
		}

		sealed class Style
		{
			public SKColor? Fill = SKColors.Black;
			public SKColor? Stroke;
			public float StrokeWidth = 1, Opacity = 1, FillOpacity = 1, StrokeOpacity = 1;
			public Style Clone() => (Style)MemberwiseClone();
		}

		static float[] Numbers(string s) => s == null ? new float[0] :
			Regex.Matches(s, @"-?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?").Cast<Match>().Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();

		static float Length(string s, float def)
		{
			// A value ending in % gives the default, and any unit suffix such as px, pt, mm or in
			// is dropped so the bare number is kept, while the SKSvg of SkiaSharp.Extended.Svg
			// converts such units using its PixelsPerInch.
			if (string.IsNullOrEmpty(s) || s.EndsWith("%")) return def;
			var n = Numbers(s);
			return n.Length > 0 ? n[0] : def;
		}

		static SKColor? Color(string v, SKColor? current)
		{
			if (v == null) return current;
			v = v.Trim();
			if (v == "none" || v == "transparent") return null;
			if (v.StartsWith("url(")) return current;
			if (v.StartsWith("rgb"))
			{
				var n = Numbers(v);
				return new SKColor((byte)n[0], (byte)n[1], (byte)n[2], n.Length > 3 ? (byte)(n[3] * 255) : (byte)255);
			}
			if (SKColor.TryParse(v, out var c)) return c;
			switch (v.ToLowerInvariant())
			{
				case "black": return SKColors.Black;
				case "white": return SKColors.White;
				case "red": return SKColors.Red;
				case "green": return SKColors.Green;
				case "blue": return SKColors.Blue;
				case "gray": case "grey": return SKColors.Gray;
				case "yellow": return SKColors.Yellow;
				case "orange": return SKColors.Orange;
				default: return current;
			}
		}

		static Dictionary<string, string> Attributes(XElement e)
		{
			var d = e.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
			if (d.TryGetValue("style", out var style))
				foreach (var part in style.Split(';'))
				{
					var kv = part.Split(new[] { ':' }, 2);
					if (kv.Length == 2) d[kv[0].Trim()] = kv[1].Trim();
				}
			return d;
		}

		static SKMatrix Transform(string t)
		{
			var m = SKMatrix.Identity;
			if (t == null) return m;
			foreach (Match f in Regex.Matches(t, @"(\w+)\s*\(([^)]*)\)"))
			{
				var n = Numbers(f.Groups[2].Value);
				SKMatrix step;
				switch (f.Groups[1].Value)
				{
					case "translate": step = SKMatrix.CreateTranslation(n[0], n.Length > 1 ? n[1] : 0); break;
					case "scale": step = SKMatrix.CreateScale(n[0], n.Length > 1 ? n[1] : n[0]); break;
					case "rotate": step = n.Length > 2 ? SKMatrix.CreateRotationDegrees(n[0], n[1], n[2]) : SKMatrix.CreateRotationDegrees(n[0]); break;
					case "matrix": step = new SKMatrix(n[0], n[2], n[4], n[1], n[3], n[5], 0, 0, 1); break;
					// skewX, skewY and any unknown function are skipped and the rest of the list
					// still applies, whereas the SKSvg of SkiaSharp.Extended.Svg applies skewX and
					// skewY.
					default: continue;
				}
				m = m.PreConcat(step);
			}
			return m;
		}

		void DrawChildren(SKCanvas canvas, XElement parent, Style inherited)
		{
			foreach (var e in parent.Elements())
			{
				var a = Attributes(e);
				var style = inherited.Clone();
				if (a.TryGetValue("fill", out var fill)) style.Fill = Color(fill, style.Fill);
				if (a.TryGetValue("stroke", out var stroke)) style.Stroke = Color(stroke, style.Stroke);
				if (a.TryGetValue("stroke-width", out var sw)) style.StrokeWidth = Length(sw, 1);
				if (a.TryGetValue("opacity", out var op)) style.Opacity *= Length(op, 1);
				if (a.TryGetValue("fill-opacity", out var fo)) style.FillOpacity = Length(fo, 1);
				if (a.TryGetValue("stroke-opacity", out var so)) style.StrokeOpacity = Length(so, 1);
				canvas.Save();
				if (a.TryGetValue("transform", out var tr)) { var m = Transform(tr); canvas.Concat(ref m); }
				float F(string name) => a.TryGetValue(name, out var v) ? Length(v, 0) : 0;
				SKPath path = null;
				// Elements not named here, among them use and text, draw nothing and their
				// children are not visited, whereas the SKSvg of SkiaSharp.Extended.Svg draws use
				// and text elements.
				switch (e.Name.LocalName)
				{
					case "g": case "svg": case "a": DrawChildren(canvas, e, style); break;
					case "path": if (a.TryGetValue("d", out var d)) path = SKPath.ParseSvgPathData(d); break;
					case "rect":
						path = new SKPath();
						float rx = F("rx"), ry = a.ContainsKey("ry") ? F("ry") : rx;
						path.AddRoundRect(SKRect.Create(F("x"), F("y"), F("width"), F("height")), rx, ry);
						break;
					case "circle": path = new SKPath(); path.AddCircle(F("cx"), F("cy"), F("r")); break;
					case "ellipse": path = new SKPath(); path.AddOval(new SKRect(F("cx") - F("rx"), F("cy") - F("ry"), F("cx") + F("rx"), F("cy") + F("ry"))); break;
					case "line": path = new SKPath(); path.MoveTo(F("x1"), F("y1")); path.LineTo(F("x2"), F("y2")); break;
					case "polyline":
					case "polygon":
						var pts = Numbers(a.TryGetValue("points", out var p) ? p : "");
						if (pts.Length >= 4)
						{
							path = new SKPath();
							path.MoveTo(pts[0], pts[1]);
							for (int i = 2; i + 1 < pts.Length; i += 2) path.LineTo(pts[i], pts[i + 1]);
							if (e.Name.LocalName == "polygon") path.Close();
						}
						break;
				}
				if (path != null)
				{
					if (style.Fill.HasValue && e.Name.LocalName != "line" && e.Name.LocalName != "polyline")
						using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Fill, Color = style.Fill.Value.WithAlpha((byte)(style.Fill.Value.Alpha * style.Opacity * style.FillOpacity)) })
							canvas.DrawPath(path, paint);
					if (style.Stroke.HasValue)
						using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = style.StrokeWidth, Color = style.Stroke.Value.WithAlpha((byte)(style.Stroke.Value.Alpha * style.Opacity * style.StrokeOpacity)) })
							canvas.DrawPath(path, paint);
					path.Dispose();
				}
				canvas.Restore();
			}
		}
	}
}
