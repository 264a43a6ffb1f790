// Stand-in for Android.Content.Res (Resources, AssetManager, Configuration, ColorStateList) and
// Android.Util.DisplayMetrics/TypedValue (Mono.Android). Resource ids come from the app's generated
// Resource classes (registered by the device with Resources.Register); values, layouts, drawables,
// animations and menus are read from the app's Resources folder as aapt would package them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Util;

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		public const string AndroidNs = "http://schemas.android.com/apk/res/android";

		/// <summary>The resources of the app (every Context answers these).</summary>
		public static readonly Resources App = new Resources();
		public static Resources System => App;

		static readonly Dictionary<(string type, string name), int> Ids = new Dictionary<(string, string), int>();
		static readonly Dictionary<int, (string type, string name)> Names = new Dictionary<int, (string, string)>();
		static readonly Dictionary<(string type, string name), XElement> Values = new Dictionary<(string, string), XElement>();
		static string _resDir;

		static Resources() { RegisterClass(typeof(Android.Resource)); }

		static readonly Dictionary<string, string> TypeNames = new Dictionary<string, string>
		{
			["Animation"] = "anim", ["Animator"] = "animator", ["Array"] = "array", ["Attribute"] = "attr", ["Boolean"] = "bool",
			["Color"] = "color", ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Font"] = "font", ["Id"] = "id",
			["Integer"] = "integer", ["Layout"] = "layout", ["Menu"] = "menu", ["Mipmap"] = "mipmap", ["Plurals"] = "plurals",
			["Raw"] = "raw", ["String"] = "string", ["Style"] = "style", ["Xml"] = "xml", ["Transition"] = "transition",
		};

		/// <summary>Registers a generated Resource class (nested Id/Layout/Drawable/String... classes of
		/// const int fields) and the folder holding the resources it was generated from (layout/, values/...).</summary>
		public static void Register(Type resourceClass, string resDir)
		{
			RegisterClass(resourceClass);
			if (resDir != null)
			{
				_resDir = global::System.IO.Path.GetFullPath(resDir);
				LoadValues();
			}
		}

		public static string ResourcesDir => _resDir;

		static void RegisterClass(Type resourceClass)
		{
			lock (Ids)
			{
				foreach (var nested in resourceClass.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!TypeNames.TryGetValue(nested.Name, out var type)) continue;
					foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
					{
						if (f.FieldType != typeof(int)) continue;
						int id = (int)f.GetValue(null);
						Ids[(type, f.Name.ToLowerInvariant())] = id;
						if (!Names.ContainsKey(id)) Names[id] = (type, f.Name);
					}
				}
			}
		}

		static void LoadValues()
		{
			var dir = global::System.IO.Path.Combine(_resDir, "values");
			if (!Directory.Exists(dir)) return;
			foreach (var file in Directory.GetFiles(dir, "*.xml"))
			{
				var doc = XDocument.Load(file);
				foreach (var e in doc.Root.Elements())
				{
					var name = (string)e.Attribute("name");
					if (name == null) continue;
					string type = e.Name.LocalName;
					switch (type)
					{
						case "item": type = (string)e.Attribute("type") ?? "item"; break;
						case "string-array":
						case "integer-array": type = "array"; break;
						case "declare-styleable": continue;
					}
					Values[(type, name.ToLowerInvariant())] = e;
				}
			}
		}

		/// <summary>The (type, name) of an id, e.g. ("id", "saveButton"); null when unknown.</summary>
		public static (string type, string name)? NameOf(int id)
		{
			lock (Ids) return Names.TryGetValue(id, out var n) ? n : ((string, string)?)null;
		}

		/// <summary>The id for "@+id/name", "@layout/x", "@android:id/x" or (type, name); 0 when unknown.</summary>
		public static int IdOf(string type, string name)
		{
			lock (Ids) return Ids.TryGetValue((type, name.ToLowerInvariant()), out var id) ? id : 0;
		}

		public static int IdOfReference(string reference)
		{
			var r = ParseRef(reference);
			return r == null ? 0 : IdOf(r.Value.type, r.Value.name);
		}

		static (string type, string name)? ParseRef(string reference)
		{
			if (string.IsNullOrEmpty(reference) || reference[0] != '@') return null;
			var s = reference.Substring(1).TrimStart('+');
			var colon = s.IndexOf(':');
			if (colon >= 0) s = s.Substring(colon + 1);
			var slash = s.IndexOf('/');
			return slash < 0 ? ((string, string)?)null : (s.Substring(0, slash), s.Substring(slash + 1));
		}

		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException(string message) : base(message) { }
		}

		(string type, string name) Need(int id)
		{
			var n = NameOf(id);
			if (n == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return n.Value;
		}

		XElement Value(string type, int id)
		{
			var n = Need(id);
			if (Values.TryGetValue((type, n.name.ToLowerInvariant()), out var e)) return e;
			throw new NotFoundException($"{type} resource '{n.name}' (0x{id:x}) has no value");
		}

		/// <summary>Resolves a raw attribute value: follows @type/name references into values.</summary>
		public static string ResolveValue(string raw, int depth = 0)
		{
			if (raw == null || depth > 10) return raw;
			var r = ParseRef(raw);
			// Theme attribute references ("?attr/...") resolve to null in this stub, where Android
			// would look them up in the current theme.
			if (r == null) return raw.StartsWith("?") ? null : raw;
			// Only three framework colours are known in this stub; any other "@android:" reference
			// gives null.
			if (r.Value.type == "android" || raw.StartsWith("@android:"))
			{
				switch (r.Value.name)
				{
					case "white": return "#FFFFFFFF";
					case "black": return "#FF000000";
					case "transparent": return "#00000000";
					default: return null;
				}
			}
			if (Values.TryGetValue((r.Value.type, r.Value.name.ToLowerInvariant()), out var e)) return ResolveValue(e.Value.Trim(), depth + 1);
			if (r.Value.type == "color")
			{
				var csl = ColorFile(r.Value.name);
				if (csl != null) return csl;
			}
			return null;
		}

		static string ColorFile(string name)
		{
			var file = FindFile("color", name);
			if (file == null) return null;
			var items = XDocument.Load(file).Root.Elements("item").ToList();
			var plain = items.FirstOrDefault(i => !i.Attributes().Any(a => a.Name.LocalName.StartsWith("state_"))) ?? items.LastOrDefault();
			return ResolveValue((string)plain?.Attribute(XName.Get("color", AndroidNs)));
		}

		/// <summary>Android string unescaping: quotes, \n, \t, \', \", \@, \?, \uXXXX.</summary>
		public static string UnescapeString(string s)
		{
			if (s == null) return null;
			var sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '"') { quoted = !quoted; continue; }
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					switch (n)
					{
						case 'n': sb.Append('\n'); break;
						case 't': sb.Append('\t'); break;
						case 'u' when i + 4 < s.Length: sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; break;
						default: sb.Append(n); break;
					}
					continue;
				}
				if (!quoted && char.IsWhiteSpace(c))
				{
					if (sb.Length == 0 || sb[sb.Length - 1] != ' ') sb.Append(' ');
					continue;
				}
				sb.Append(c);
			}
			return quoted ? sb.ToString() : sb.ToString().Trim();
		}

		static string ElementText(XElement e) => string.Concat(e.Nodes().Select(n => n is XElement x ? string.Concat(x.Nodes()) : n.ToString())).Trim();

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
		public Configuration Configuration { get; } = new Configuration();

		public string GetString(int id)
		{
			var raw = ElementText(Value("string", id));
			return UnescapeString(ResolveValue(raw) ?? raw);
		}

		public string GetString(int id, params object[] formatArgs) => JavaFormat(GetString(id), formatArgs);
		/// <summary>
		/// The styling tags inside the string are flattened to plain text by ElementText, while
		/// Android's GetText keeps bold, italic and similar spans.
		/// </summary>
		public string GetText(int id) => GetString(id);
		public string GetText(int id, string def) { try { return GetString(id); } catch (NotFoundException) { return def; } }

		/// <summary>Java-style format: %s %d %f %.2f %1$s %%.</summary>
		public static string JavaFormat(string format, object[] args)
		{
			int next = 0;
			return Regex.Replace(format, @"%(?:(\d+)\$)?(\.\d+)?([sdfx%])", m =>
			{
				if (m.Groups[3].Value == "%") return "%";
				int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
				var arg = index < args.Length ? args[index] : null;
				switch (m.Groups[3].Value)
				{
					case "d": return Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
					case "x": return Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("x");
					case "f":
						var prec = m.Groups[2].Success ? int.Parse(m.Groups[2].Value.Substring(1)) : 6;
						return Convert.ToDouble(arg, CultureInfo.InvariantCulture).ToString("F" + prec, CultureInfo.InvariantCulture);
					default: return arg?.ToString() ?? "null";
				}
			});
		}

		public string[] GetStringArray(int id) => Value("array", id).Elements("item").Select(i => UnescapeString(ResolveValue(ElementText(i)) ?? ElementText(i))).ToArray();
		public int[] GetIntArray(int id) => Value("array", id).Elements("item").Select(i => int.Parse(ResolveValue(i.Value.Trim()))).ToArray();
		public int GetInteger(int id) => int.Parse(ResolveValue(Value("integer", id).Value.Trim()), CultureInfo.InvariantCulture);
		public bool GetBoolean(int id) => bool.Parse(ResolveValue(Value("bool", id).Value.Trim()));

		public Color GetColor(int id)
		{
			var n = Need(id);
			var v = ((uint)id >> 24 == 1 ? ResolveValue("@android:color/" + n.name.ToLowerInvariant()) : null) ?? ResolveValue("@color/" + n.name) ?? throw new NotFoundException($"color resource '{n.name}' has no value");
			return Color.ParseColor(v);
		}

		/// <summary>
		/// The theme argument is ignored in this stub, unlike Android, which resolves theme
		/// attributes inside the colour.
		/// </summary>
		public Color GetColor(int id, Theme theme) => GetColor(id);
		public ColorStateList GetColorStateList(int id) => new ColorStateList(GetColor(id));

		/// <summary>Converts "16dp", "12sp", "3px", "1in"... to pixels.</summary>
		public static float ParseDimension(string value, DisplayMetrics dm)
		{
			var m = Regex.Match(value.Trim(), @"^(-?[\d.]+)\s*(dp|dip|sp|px|pt|in|mm)?$");
			if (!m.Success) throw new NotFoundException("bad dimension " + value);
			float f = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
			switch (m.Groups[2].Value)
			{
				case "dp": case "dip": return f * dm.Density;
				case "sp": return f * dm.ScaledDensity;
				case "pt": return f * dm.Xdpi / 72f;
				case "in": return f * dm.Xdpi;
				case "mm": return f * dm.Xdpi / 25.4f;
				default: return f;
			}
		}

		public float GetDimension(int id)
		{
			var n = Need(id);
			var v = ResolveValue("@dimen/" + n.name) ?? throw new NotFoundException($"dimen resource '{n.name}' has no value");
			return ParseDimension(v, DisplayMetrics);
		}

		public int GetDimensionPixelSize(int id) { var f = GetDimension(id); return f == 0 ? 0 : Math.Max(1, (int)(f + 0.5f)) * Math.Sign(f); }
		public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

		/// <summary>
		/// The defPackage argument is ignored in this stub, whereas Android uses it to choose
		/// between packages; only the type and name are matched here.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			var s = name;
			var colon = s.IndexOf(':');
			if (colon >= 0) s = s.Substring(colon + 1);
			var slash = s.IndexOf('/');
			var type = slash >= 0 ? s.Substring(0, slash) : defType;
			if (slash >= 0) s = s.Substring(slash + 1);
			return type == null ? 0 : IdOf(type, s);
		}

		public string GetResourceEntryName(int id) => Need(id).name;
		public string GetResourceTypeName(int id) => Need(id).type;
		public string GetResourceName(int id) { var n = Need(id); return $"{Context.AppPackageName}:{n.type}/{n.name}"; }

		/// <summary>Finds res/&lt;type&gt;*/name.* (any density/qualifier folder, case-insensitive name).</summary>
		public static string FindFile(string type, string name)
		{
			if (_resDir == null || !Directory.Exists(_resDir)) return null;
			var dirs = Directory.GetDirectories(_resDir)
				.Where(d => { var b = global::System.IO.Path.GetFileName(d).ToLowerInvariant(); return b == type || b.StartsWith(type + "-"); })
				.OrderBy(d => global::System.IO.Path.GetFileName(d).Length);
			foreach (var d in dirs)
				foreach (var f in Directory.GetFiles(d))
				{
					var fn = global::System.IO.Path.GetFileName(f);
					var dot = fn.IndexOf('.');
					if (string.Equals(dot < 0 ? fn : fn.Substring(0, dot), name, StringComparison.OrdinalIgnoreCase)) return f;
				}
			return null;
		}

		internal string FileOf(string type, int id)
		{
			var n = Need(id);
			return FindFile(type, n.name) ?? throw new NotFoundException($"no file for {type}/{n.name}");
		}

		public string GetDrawableFile(int id)
		{
			var n = NameOf(id);
			if (n == null) return null;
			return FindFile(n.Value.type == "mipmap" ? "mipmap" : "drawable", n.Value.name);
		}

		public Drawable GetDrawable(int id)
		{
			var n = Need(id);
			if (n.type == "color") return new ColorDrawable(GetColor(id));
			return LoadDrawable(n.type == "mipmap" ? "mipmap" : "drawable", n.name) ?? throw new NotFoundException("drawable " + n.name);
		}

		/// <summary>
		/// The theme argument is ignored in this stub, unlike Android, which applies it to themed
		/// drawables.
		/// </summary>
		public Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

		/// <summary>Loads "@drawable/x", "@color/x" or "#colour" as a Drawable.</summary>
		public Drawable DrawableFromValue(string value)
		{
			if (string.IsNullOrEmpty(value)) return null;
			if (value.StartsWith("#")) return new ColorDrawable(Color.ParseColor(value));
			var r = ParseRef(value);
			if (r == null) return null;
			if (r.Value.type == "color")
			{
				var c = ResolveValue(value);
				return c == null ? null : new ColorDrawable(Color.ParseColor(c));
			}
			return LoadDrawable(r.Value.type, r.Value.name);
		}

		Drawable LoadDrawable(string type, string name)
		{
			var file = FindFile(type, name);
			if (file == null) return null;
			if (!file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
			{
				var bmp = BitmapFactory.DecodeFile(file);
				return bmp == null ? null : new BitmapDrawable(this, bmp);
			}
			return DrawableFromXml(XDocument.Load(file).Root);
		}

		static string A(XElement e, string name) => ResolveValue((string)e?.Attribute(XName.Get(name, AndroidNs)));

		float Dim(XElement e, string name, float def = 0)
		{
			var v = A(e, name);
			return v == null ? def : ParseDimension(v, DisplayMetrics);
		}

		Drawable DrawableFromXml(XElement root)
		{
			switch (root.Name.LocalName)
			{
				case "shape":
				{
					var g = new GradientDrawable();
					if (A(root, "shape") == "oval") g.SetShape(GradientDrawable.Oval);
					var solid = root.Element("solid");
					if (A(solid, "color") is string sc) g.SetColor(Color.ParseColor(sc));
					var stroke = root.Element("stroke");
					if (A(stroke, "color") is string stc) g.SetStroke((int)Dim(stroke, "width", 1), Color.ParseColor(stc));
					var corners = root.Element("corners");
					if (corners != null) g.SetCornerRadius(Dim(corners, "radius"));
					var size = root.Element("size");
					if (size != null) g.SetSize((int)Dim(size, "width", -1), (int)Dim(size, "height", -1));
					return g;
				}
				// Only one item is kept: the first with no state_ attribute, or else the last.
				// Android's selector switches drawables as the view's state changes.
				case "selector":
				{
					var items = root.Elements("item").ToList();
					var plain = items.FirstOrDefault(i => !i.Attributes().Any(a => a.Name.LocalName.StartsWith("state_"))) ?? items.LastOrDefault();
					return ItemDrawable(plain);
				}
				// Only the first item is drawn in this stub, while Android's layer-list stacks
				// every layer and inset and ripple add padding or touch feedback.
				case "layer-list":
				case "inset":
				case "ripple":
					return ItemDrawable(root.Elements("item").FirstOrDefault()) ?? new PlaceholderDrawable(root.Name.LocalName);
				case "animation-list":
				{
					var a = new AnimationDrawable { OneShot = A(root, "oneshot") == "true" };
					foreach (var item in root.Elements("item"))
					{
						var d = ItemDrawable(item);
						if (d != null) a.AddFrame(d, int.TryParse(A(item, "duration"), out var ms) ? ms : 100);
					}
					return a;
				}
				case "bitmap":
					return DrawableFromValue((string)root.Attribute(XName.Get("src", AndroidNs)));
				case "color":
					return A(root, "color") is string c ? new ColorDrawable(Color.ParseColor(c)) : null;
				case "vector":
					return VectorFromXml(root);
				default:
					return new PlaceholderDrawable(root.Name.LocalName);
			}
		}

		Drawable ItemDrawable(XElement item)
		{
			if (item == null) return null;
			var src = (string)item.Attribute(XName.Get("drawable", AndroidNs));
			if (src != null) return DrawableFromValue(src);
			var child = item.Elements().FirstOrDefault();
			return child == null ? null : DrawableFromXml(child);
		}

		Drawable VectorFromXml(XElement root)
		{
			var v = new VectorDrawable((int)Dim(root, "width", 24), (int)Dim(root, "height", 24),
				float.Parse(A(root, "viewportWidth") ?? "24", CultureInfo.InvariantCulture), float.Parse(A(root, "viewportHeight") ?? "24", CultureInfo.InvariantCulture));
			// Only the fill colour of each path is used; strokes, alpha and group transforms are
			// dropped in this stub, unlike Android's VectorDrawable.
			foreach (var p in root.Descendants("path"))
			{
				var data = A(p, "pathData");
				var fill = A(p, "fillColor");
				if (data != null) v.AddPath(data, fill == null ? (Color?)null : Color.ParseColor(fill));
			}
			return v;
		}

		public global::System.IO.Stream OpenRawResource(int id) => File.OpenRead(FileOf("raw", id));

		/// <summary>
		/// Empty in this stub, whereas Android's Theme can apply styles and resolve styled
		/// attributes.
		/// </summary>
		public sealed class Theme : Java.Lang.Object { }
	}

	/// <summary>A &lt;vector&gt; drawable: filled SVG paths scaled from the viewport to the bounds.</summary>
	public class VectorDrawable : Drawable
	{
		readonly int _w, _h;
		readonly float _vw, _vh;
		readonly List<(SkiaSharp.SKPath path, Color? fill)> _paths = new List<(SkiaSharp.SKPath, Color?)>();

		public VectorDrawable(int width, int height, float viewportWidth, float viewportHeight) { _w = width; _h = height; _vw = viewportWidth; _vh = viewportHeight; }
		public void AddPath(string pathData, Color? fill) { var p = SkiaSharp.SKPath.ParseSvgPathData(pathData); if (p != null) _paths.Add((p, fill)); }
		public override int IntrinsicWidth => _w;
		public override int IntrinsicHeight => _h;

		public override void Draw(Canvas canvas)
		{
			var c = canvas.SKCanvas;
			c.Save();
			c.Translate(Bounds.Left, Bounds.Top);
			c.Scale(Bounds.Width() / _vw, Bounds.Height() / _vh);
			foreach (var (path, fill) in _paths)
			{
				if (fill == null) continue;
				using (var paint = new SkiaSharp.SKPaint { IsAntialias = true, Color = new SkiaSharp.SKColor((uint)fill.Value.ToArgb()), ColorFilter = ColorFilter?.SKColorFilter })
					c.DrawPath(path, paint);
			}
			c.Restore();
		}
	}

	public class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale => Java.Util.Locale.Default;
		/// <summary>
		/// Always portrait in this stub, while Android reports the device's current orientation.
		/// </summary>
		public Android.Content.Res.Orientation Orientation => Android.Content.Res.Orientation.Portrait;
		public int ScreenWidthDp => (int)(Screen.WidthPixels / Screen.Density);
		public int ScreenHeightDp => (int)(Screen.HeightPixels / Screen.Density);
		public int DensityDpi => (int)(Screen.Density * 160);
	}

	public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

	/// <summary>A colour per state; this stand-in keeps the default colour only.</summary>
	public class ColorStateList : Java.Lang.Object
	{
		public ColorStateList(Color defaultColor) { DefaultColor = defaultColor.ToArgb(); }
		public int DefaultColor { get; }
		public static ColorStateList ValueOf(Color color) => new ColorStateList(color);
	}

	/// <summary>The app's Assets folder (Android.Host.DeviceStorage.AssetsDir).</summary>
	public class AssetManager : Java.Lang.Object
	{
		public static readonly AssetManager Instance = new AssetManager();

		static string Full(string path) => global::System.IO.Path.Combine(DeviceStorage.AssetsDir, (path ?? "").TrimStart('/'));

		public global::System.IO.Stream Open(string fileName)
		{
			var p = Full(fileName);
			if (!File.Exists(p)) throw new Java.IO.IOException("asset not found: " + fileName);
			return File.OpenRead(p);
		}

		public global::System.IO.Stream Open(string fileName, Access mode) => Open(fileName);

		/// <summary>Names of the files and folders in an asset folder (empty when none).</summary>
		public string[] List(string path)
		{
			var p = Full(path);
			if (!Directory.Exists(p)) return new string[0];
			return Directory.GetFileSystemEntries(p).Select(global::System.IO.Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
		}

		public enum Access { Unknown = 0, Random = 1, Streaming = 2, Buffer = 3 }
	}
}

namespace Android.Util
{
	/// <summary>The device screen: 1080x1920 px at density 3 (xxhdpi, 360x640 dp), a common phone.</summary>
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels => Screen.WidthPixels;
		public int HeightPixels => Screen.HeightPixels;
		public float Density => Screen.Density;
		/// <summary>
		/// Equal to Density in this stub, whereas Android multiplies the density by the user's font
		/// scale.
		/// </summary>
		public float ScaledDensity => Screen.Density;
		public int DensityDpi => (int)(Screen.Density * 160);
		/// <summary>
		/// Derived from the density in this stub, where Android reports the physical pixels per
		/// inch of the screen.
		/// </summary>
		public float Xdpi => Screen.Density * 160;
		public float Ydpi => Screen.Density * 160;
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

	public static class TypedValue
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit)
			{
				case ComplexUnitType.Dip: return value * metrics.Density;
				case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
				case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
				case ComplexUnitType.In: return value * metrics.Xdpi;
				case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
				default: return value;
			}
		}
	}

	public static class Log
	{
		/// <summary>
		/// Returns 0 in this stub, whereas Android's Log methods return the number of bytes
		/// written.
		/// </summary>
		public static int Verbose(string tag, string msg) { Logcat.Write('V', tag, msg); return 0; }
		public static int Debug(string tag, string msg) { Logcat.Write('D', tag, msg); return 0; }
		public static int Info(string tag, string msg) { Logcat.Write('I', tag, msg); return 0; }
		public static int Warn(string tag, string msg) { Logcat.Write('W', tag, msg); return 0; }
		public static int Error(string tag, string msg) { Logcat.Write('E', tag, msg); return 0; }
		public static int Info(string tag, string format, params object[] args) => Info(tag, string.Format(format, args));
		public static int Warn(string tag, string format, params object[] args) => Warn(tag, string.Format(format, args));
		public static int Error(string tag, string format, params object[] args) => Error(tag, string.Format(format, args));
		public static int Debug(string tag, string format, params object[] args) => Debug(tag, string.Format(format, args));
	}

	/// <summary>The attributes of one layout XML element.</summary>
	public interface IAttributeSet
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceUri, string name);
		int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
		bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
		int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
		float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue);
		string IdAttribute { get; }
	}
}
