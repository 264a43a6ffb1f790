// Stand-in for Android.Views.LayoutInflater (Mono.Android): builds view trees from the app's layout
// XML (res/layout/*.xml). Android widgets are named by short name, custom views by class name
// (Xamarin's lower-cased package names are matched case-insensitively), created through their
// (Context, IAttributeSet) constructor; <include> and <merge> are honoured.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
	/// <summary>The attributes of one layout XML element (android: namespace first, then app:).</summary>
	public sealed class LayoutAttributes : IAttributeSet
	{
		/// <summary>
		/// Inflate resolves a layout id to its XML file and walks it depth-first: each element
		/// becomes a view built by reflection from a LayoutAttributes wrapping its attributes, gets
		/// layout parameters from its parent, inflates its own children, and is then added to the
		/// parent.
		/// </summary>
		static readonly XNamespace Android = Resources.AndroidNs;
		static readonly ConcurrentDictionary<string, int> SyntheticIds = new ConcurrentDictionary<string, int>();
		readonly List<XAttribute> _attrs;

		public LayoutAttributes(XElement element, IEnumerable<XAttribute> overrides = null)
		{
			Element = element;
			_attrs = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
			if (overrides != null)
				foreach (var o in overrides)
				{
					_attrs.RemoveAll(a => a.Name == o.Name);
					_attrs.Add(o);
				}
		}

		public XElement Element { get; }

		/// <summary>The raw value of android:name (or app:name / plain name).</summary>
		public string Get(string name) =>
			(string)_attrs.FirstOrDefault(a => a.Name == Android + name) ?? (string)_attrs.FirstOrDefault(a => a.Name.LocalName == name);

		/// <summary>The value with @string/@color/@dimen references resolved.</summary>
		public string Resolved(string name) { var v = Get(name); return v == null ? null : Resources.ResolveValue(v) ?? (v.StartsWith("@") ? null : v); }

		public float Dim(string value)
		{
			var v = Resources.ResolveValue(value) ?? "0";
			return Resources.ParseDimension(v, Resources.App.DisplayMetrics);
		}

		public float Float(string value) => float.Parse(Resources.ResolveValue(value) ?? "0", CultureInfo.InvariantCulture);

		/// <summary>layout_width/height: match_parent, wrap_content or a dimension.</summary>
		public int? LayoutSize(string name)
		{
			var v = Get(name);
			switch (v)
			{
				case null: return null;
				case "match_parent":
				case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
				case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
				default: return (int)Math.Round(Dim(v));
			}
		}

		/// <summary>The id for "@+id/x": the generated Resource id, or a made-up one for names it lacks.</summary>
		public int IdFor(string reference)
		{
			int id = Resources.IdOfReference(reference);
			if (id != 0) return id;
			return SyntheticIds.GetOrAdd(reference.Substring(reference.IndexOf('/') + 1), n => 0x0E000000 + SyntheticIds.Count + 1);
		}

		public int AttributeCount => _attrs.Count;
		public string IdAttribute => Get("id");
		public string GetAttributeName(int index) => _attrs[index].Name.LocalName;
		public string GetAttributeValue(int index) => _attrs[index].Value;
		public string GetAttributeValue(string namespaceUri, string name) =>
			namespaceUri == null ? (string)_attrs.FirstOrDefault(a => a.Name.LocalName == name) : (string)_attrs.FirstOrDefault(a => a.Name == XName.Get(name, namespaceUri)) ?? (namespaceUri == Resources.AndroidNs ? null : (string)_attrs.FirstOrDefault(a => a.Name.LocalName == name));
		public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue) { var v = GetAttributeValue(namespaceUri, attribute); var id = v == null ? 0 : Resources.IdOfReference(v); return id == 0 ? defaultValue : id; }
		public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) => bool.TryParse(Resources.ResolveValue(GetAttributeValue(namespaceUri, attribute)), out var b) ? b : defaultValue;
		public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) => int.TryParse(Resources.ResolveValue(GetAttributeValue(namespaceUri, attribute)), out var i) ? i : defaultValue;
		public float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue) => float.TryParse(Resources.ResolveValue(GetAttributeValue(namespaceUri, attribute)), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
	}

	public class LayoutInflater : Java.Lang.Object
	{
		static readonly ConcurrentDictionary<string, Type> ViewTypes = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

		readonly Context _context;
		protected LayoutInflater(Context context) { _context = context; }

		public Context Context => _context;
		public static LayoutInflater From(Context context) => new LayoutInflater(context ?? Android.App.Application.Context);
		public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var framework = FrameworkLayout(resource);
			if (framework != null)
			{
				if (root != null)
				{
					var lp = root.GenerateLayoutParams(new LayoutAttributes(new XElement("TextView",
						new XAttribute(XName.Get("layout_width", Resources.AndroidNs), "match_parent"),
						new XAttribute(XName.Get("layout_height", Resources.AndroidNs), "wrap_content"))));
					if (attachToRoot) { root.AddView(framework, lp); return root; }
					framework.LayoutParameters = lp;
				}
				return framework;
			}
			var file = Resources.App.FileOf("layout", resource);
			return Inflate(XDocument.Load(file).Root, root, attachToRoot, null);
		}

		View Inflate(XElement element, ViewGroup root, bool attachToRoot, IEnumerable<XAttribute> overrides)
		{
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot) throw new Android.Views.InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				InflateChildren(element, root);
				return root;
			}
			var attrs = new LayoutAttributes(element, overrides);
			var view = CreateView(element, attrs);
			ViewGroup.LayoutParams lp = null;
			if (root != null)
			{
				lp = root.GenerateLayoutParams(attrs);
				if (!attachToRoot) view.LayoutParameters = lp;
			}
			if (view is ViewGroup g) InflateChildren(element, g);
			view.OnFinishInflate();
			if (root != null && attachToRoot)
			{
				root.AddView(view, lp);
				return root;
			}
			return view;
		}

		void InflateChildren(XElement parentElement, ViewGroup parent)
		{
			foreach (var child in parentElement.Elements())
			{
				switch (child.Name.LocalName)
				{
					// Both tags are skipped here, while Android's inflater gives the parent focus
					// for <requestFocus> and sets a keyed tag on the parent for <tag>.
					case "requestFocus":
					case "tag":
						continue;
					case "include":
					{
						var layout = (string)child.Attribute("layout");
						var id = Resources.IdOfReference(layout);
						var root = XDocument.Load(Resources.App.FileOf("layout", id)).Root;
						// Every attribute of the <include> tag overrides the included root's
						// attribute of the same name, while Android takes only id, visibility and
						// layout_* attributes from it.
						var overrides = child.Attributes().Where(a => a.Name.LocalName != "layout" && !a.IsNamespaceDeclaration).ToList();
						Inflate(root, parent, true, root.Name.LocalName == "merge" ? null : overrides);
						continue;
					}
					default:
						Inflate(child, parent, true, null);
						continue;
				}
			}
		}

		View CreateView(XElement element, LayoutAttributes attrs)
		{
			var name = element.Name.LocalName;
			if (name == "view") name = (string)element.Attribute("class");
			// A <fragment> becomes an empty FrameLayout here; Android instantiates the named
			// fragment and inflates its view.
			if (name == "fragment") return new FrameLayout(_context, attrs);
			var type = FindViewType(name) ?? throw new InflateException("Binary XML: Error inflating class " + name);
			var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
			try
			{
				if (ctor != null) return (View)ctor.Invoke(new object[] { _context, attrs });
				// Falls back to a (Context) constructor, where Android's inflater requires the
				// (Context, AttributeSet) one.
				ctor = type.GetConstructor(new[] { typeof(Context) }) ?? throw new InflateException("No (Context, IAttributeSet) constructor in " + type.FullName);
				return (View)ctor.Invoke(new object[] { _context });
			}
			catch (TargetInvocationException e)
			{
				throw new InflateException("Binary XML: Error inflating class " + name + ": " + e.InnerException?.Message, e.InnerException);
			}
		}

		/// <summary>Finds the View class an element names: full name (case-insensitive), else by class name.</summary>
		public static Type FindViewType(string name) =>
			ViewTypes.GetOrAdd(name, n =>
			{
				var simple = n.Substring(n.LastIndexOf('.') + 1);
				var views = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => !a.IsDynamic)
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
					.ToList();
				return views.FirstOrDefault(t => string.Equals(t.FullName, n, StringComparison.OrdinalIgnoreCase))
					?? views.Where(t => t.Name == simple).OrderBy(t => t.Assembly == typeof(View).Assembly ? 1 : 0).FirstOrDefault()
					?? views.FirstOrDefault(t => string.Equals(t.Name, simple, StringComparison.OrdinalIgnoreCase));
			});

		View FrameworkLayout(int resource)
		{
			// Only these three framework layouts exist here, each built in code as a TextView with
			// id Text1 and 8dp padding; any other framework id is looked up with FileOf like an
			// app layout, whereas Android inflates its own XML for each android.R layout.
			if (resource == Android.Resource.Layout.SimpleSpinnerItem || resource == Android.Resource.Layout.SimpleSpinnerDropDownItem ||
				resource == Android.Resource.Layout.SimpleListItem1)
			{
				var tv = new TextView(_context) { Id = Android.Resource.Id.Text1 };
				int pad = (int)(8 * Resources.App.DisplayMetrics.Density);
				tv.SetPadding(pad, pad, pad, pad);
				return tv;
			}
			return null;
		}
	}

	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException(string message) : base(message) { }
		/// <summary>
		/// The inner exception is kept only in Inner and not passed to the base, unlike Android's
		/// InflateException(String, Throwable), which sets it as the cause.
		/// </summary>
		public InflateException(string message, Exception inner) : base(message) { Inner = inner; }
		public Exception Inner { get; }
		public override string ToString() => base.ToString() + (Inner != null ? "\n ---> " + Inner : "");
	}
}

namespace Android
{
	/// <summary>The framework's own resource ids (android.R) used by dialogs and simple adapters.</summary>
	public static class Resource
	{
		public static class Id
		{
			public const int Text1 = 0x01020014, Text2 = 0x01020015, Button1 = 0x01020019, Button2 = 0x0102001a, Button3 = 0x0102001b;
			public const int Message = 0x0102000b, Title = 0x01020016, Content = 0x01020002, Custom = 0x0102002b, Icon = 0x01020006, Home = 0x0102002c;
		}

		/// <summary>Framework attributes (as ObtainStyledAttributes takes them); the values are aapt's.</summary>
		public static class Attribute
		{
			public const int ColumnWidth = 0x01010261, Orientation = 0x010100c4, Text = 0x0101014f, TextSize = 0x01010095, TextColor = 0x01010098;
			public const int LayoutWidth = 0x010100f4, LayoutHeight = 0x010100f5, Src = 0x01010119, Background = 0x010100d4, Padding = 0x010100d5;
			public const int SelectableItemBackground = 0x0101030e, ActionBarSize = 0x010102eb;

			internal static string NameOf(int attr)
			{
				switch (attr)
				{
					case ColumnWidth: return "columnWidth";
					case Orientation: return "orientation";
					case Text: return "text";
					case TextSize: return "textSize";
					case TextColor: return "textColor";
					case LayoutWidth: return "layout_width";
					case LayoutHeight: return "layout_height";
					case Src: return "src";
					case Background: return "background";
					case Padding: return "padding";
					default: return null;
				}
			}
		}

		public static class Layout
		{
			public const int SimpleListItem1 = 0x01090003, SimpleSpinnerItem = 0x01090008, SimpleSpinnerDropDownItem = 0x01090009;
		}

		public static class Color
		{
			public const int Transparent = 0x0106000d, White = 0x0106000b, Black = 0x0106000c;
		}

		public static class Animation
		{
			public const int FadeIn = 0x010a0000, FadeOut = 0x010a0001, SlideInLeft = 0x010a0002, SlideOutRight = 0x010a0003;
		}

		public static class Style
		{
			public const int ThemeTranslucentNoTitleBar = 0x0103000f, ThemeDeviceDefaultDialog = 0x010302e3;
		}

		public static class Drawable
		{
			public const int IcDialogAlert = 0x01080027, IcDialogInfo = 0x01080029;
		}
	}
}
