// Stand-in for Android.Content.Intent, ActivityFlags, ClipData, Android.OS.Bundle/IParcelable and
// Android.Net.Uri (Mono.Android): in-memory messages with their extras.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.OS
{
	public interface IParcelable : Android.Runtime.IJavaObject { }

	/// <summary>A string-keyed bag of values.</summary>
	public class Bundle : Java.Lang.Object, IParcelable
	{
		readonly Dictionary<string, object> _map = new Dictionary<string, object>();

		public Bundle() { }
		public Bundle(Bundle b) { if (b != null) foreach (var kv in b._map) _map[kv.Key] = kv.Value; }

		public bool ContainsKey(string key) => _map.ContainsKey(key);
		public bool IsEmpty => _map.Count == 0;
		public int Size() => _map.Count;
		/// <summary>
		/// Returns a copy of the keys, so removing from it leaves the bundle unchanged. Android's
		/// keySet is a live view of the map.
		/// </summary>
		public ICollection<string> KeySet() => _map.Keys.ToList();
		public object Get(string key) => _map.TryGetValue(key, out var v) ? v : null;
		public void Remove(string key) => _map.Remove(key);
		public void Clear() => _map.Clear();
		public void PutAll(Bundle b) { foreach (var kv in b._map) _map[kv.Key] = kv.Value; }

		T Get<T>(string key, T def) => _map.TryGetValue(key, out var v) && v is T t ? t : def;

		public void PutString(string key, string value) => _map[key] = value;
		public void PutInt(string key, int value) => _map[key] = value;
		public void PutLong(string key, long value) => _map[key] = value;
		public void PutBoolean(string key, bool value) => _map[key] = value;
		public void PutFloat(string key, float value) => _map[key] = value;
		public void PutDouble(string key, double value) => _map[key] = value;
		public void PutStringArray(string key, string[] value) => _map[key] = value;
		public void PutStringArrayList(string key, IList<string> value) => _map[key] = value?.ToList();
		public void PutParcelable(string key, IParcelable value) => _map[key] = value;
		public void PutParcelableArrayList(string key, IList<IParcelable> value) => _map[key] = value?.ToList();
		public void PutBundle(string key, Bundle value) => _map[key] = value;
		public void PutSerializable(string key, object value) => _map[key] = value;

		public string GetString(string key) => Get<string>(key, null);
		public string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public int GetInt(string key) => Get(key, 0);
		public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public long GetLong(string key) => Get(key, 0L);
		public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
		public bool GetBoolean(string key) => Get(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
		public float GetFloat(string key) => Get(key, 0f);
		public double GetDouble(string key) => Get(key, 0d);
		public string[] GetStringArray(string key) => Get<string[]>(key, null);
		public IList<string> GetStringArrayList(string key) => Get<IList<string>>(key, null);
		public Java.Lang.Object GetParcelable(string key) => Get<Java.Lang.Object>(key, null);
		public IList<IParcelable> GetParcelableArrayList(string key) => Get<IList<IParcelable>>(key, null);
		public Bundle GetBundle(string key) => Get<Bundle>(key, null);
		public object GetSerializable(string key) => Get<object>(key, null);

		public override string ToString() => "Bundle[{" + string.Join(", ", _map.Select(kv => kv.Key + "=" + Describe(kv.Value))) + "}]";

		internal static string Describe(object v) =>
			v is IEnumerable<string> list && !(v is string) ? "[" + string.Join(", ", list) + "]" : v?.ToString() ?? "null";
	}
}

namespace Android.Net
{
	/// <summary>An immutable URI reference (file://, content://, http(s)://, market://...).</summary>
	public class Uri : Java.Lang.Object, IParcelable
	{
		readonly string _text;
		Uri(string text) { _text = text; }

		public static readonly Uri Empty = new Uri("");

		/// <summary>
		/// A null string gives an empty Uri here, where Android's Uri.parse throws
		/// NullPointerException.
		/// </summary>
		public static Uri Parse(string uriString) => new Uri(uriString ?? "");
		/// <summary>
		/// The path goes in without percent-encoding, unlike Android's fromFile. Path below
		/// unescapes the text and stops at '?' or '#', so file names holding '%', '?' or '#' read
		/// back differently.
		/// </summary>
		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
		/// <summary>
		/// The segment is appended as given, where Android's withAppendedPath encodes it first.
		/// </summary>
		public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri._text.TrimEnd('/') + "/" + pathSegment);

		public string Scheme { get { int i = _text.IndexOf(':'); return i > 0 ? _text.Substring(0, i) : null; } }

		string AfterScheme => Scheme == null ? _text : _text.Substring(Scheme.Length + 1);

		public string Authority
		{
			get
			{
				var s = AfterScheme;
				if (!s.StartsWith("//")) return null;
				s = s.Substring(2);
				int i = s.IndexOfAny(new[] { '/', '?', '#' });
				return i < 0 ? s : s.Substring(0, i);
			}
		}

		public string Host => Authority;

		public string Path
		{
			get
			{
				var s = AfterScheme;
				if (s.StartsWith("//")) { s = s.Substring(2); int i = s.IndexOf('/'); s = i < 0 ? "" : s.Substring(i); }
				int q = s.IndexOfAny(new[] { '?', '#' });
				if (q >= 0) s = s.Substring(0, q);
				return System.Uri.UnescapeDataString(s);
			}
		}

		/// <summary>
		/// Returns the decoded Path, where Android's getEncodedPath keeps the percent-escapes.
		/// </summary>
		public string EncodedPath => Path;
		public IList<string> PathSegments => (Path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		public string LastPathSegment => PathSegments.LastOrDefault();

		public string GetQueryParameter(string key)
		{
			int q = _text.IndexOf('?');
			if (q < 0) return null;
			foreach (var part in _text.Substring(q + 1).Split('&'))
			{
				var kv = part.Split(new[] { '=' }, 2);
				if (System.Uri.UnescapeDataString(kv[0]) == key) return kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1]) : "";
			}
			return null;
		}

		public override string ToString() => _text;
		public override bool Equals(object obj) => obj is Uri u && u._text == _text;
		public override int GetHashCode() => _text.GetHashCode();
	}
}

namespace Android.Content
{
	using Android.Net;

	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1, GrantWriteUriPermission = 0x2,
		NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, MultipleTask = 0x08000000,
		ClearTop = 0x04000000, ForwardResult = 0x02000000, ReorderToFront = 0x00020000, NoAnimation = 0x00010000,
		ClearTask = 0x00008000, ClearWhenTaskReset = 0x00080000, ExcludeFromRecents = 0x00800000,
	}

	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionEdit = "android.intent.action.EDIT";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
		public const string ActionPick = "android.intent.action.PICK";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraTitle = "android.intent.extra.TITLE";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
		public const string ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY";
		public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";

		Bundle _extras;
		readonly HashSet<string> _categories = new HashSet<string>();

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { ComponentType = type; }
		public Intent(Intent o)
		{
			Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; ComponentType = o.ComponentType; Package = o.Package; ClipData = o.ClipData;
			if (o._extras != null) _extras = new Bundle(o._extras);
			foreach (var c in o._categories) _categories.Add(c);
		}

		public string Action { get; set; }
		public Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public string Package { get; set; }
		public ClipData ClipData { get; set; }
		/// <summary>The activity class this intent names explicitly (null for an implicit intent).</summary>
		public Type ComponentType { get; set; }
		public ComponentName Component => ComponentType == null ? null : new ComponentName(Context.AppPackageName, ComponentType.FullName);
		public ICollection<string> Categories => _categories;
		public Bundle Extras => _extras == null ? null : new Bundle(_extras);

		Bundle E => _extras ?? (_extras = new Bundle());

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetData(Uri data) { Data = data; Type = null; return this; }
		public Intent SetType(string type) { Type = type; Data = null; return this; }
		public Intent SetDataAndType(Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetPackage(string packageName) { Package = packageName; return this; }
		public Intent SetClass(Context packageContext, Type cls) { ComponentType = cls; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent AddCategory(string category) { _categories.Add(category); return this; }

		public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
		public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
		public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, float value) { E.PutFloat(name, value); return this; }
		public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
		public Intent PutExtra(string name, IParcelable value) { E.PutParcelable(name, value); return this; }
		public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
		public Intent PutExtras(Bundle extras) { E.PutAll(extras); return this; }
		public Intent PutStringArrayListExtra(string name, IList<string> value) { E.PutStringArrayList(name, value); return this; }
		public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { E.PutParcelableArrayList(name, value); return this; }

		public bool HasExtra(string name) => _extras?.ContainsKey(name) ?? false;
		public string GetStringExtra(string name) => _extras?.GetString(name);
		public int GetIntExtra(string name, int defaultValue) => _extras?.GetInt(name, defaultValue) ?? defaultValue;
		public long GetLongExtra(string name, long defaultValue) => _extras?.GetLong(name, defaultValue) ?? defaultValue;
		public bool GetBooleanExtra(string name, bool defaultValue) => _extras?.GetBoolean(name, defaultValue) ?? defaultValue;
		public string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);
		public IList<string> GetStringArrayListExtra(string name) => _extras?.GetStringArrayList(name);
		public Java.Lang.Object GetParcelableExtra(string name) => _extras?.GetParcelable(name);
		public IList<IParcelable> GetParcelableArrayListExtra(string name) => _extras?.GetParcelableArrayList(name);
		public Bundle GetBundleExtra(string name) => _extras?.GetBundle(name);

		public static Intent CreateChooser(Intent target, string title)
		{
			var chooser = new Intent(ActionChooser);
			chooser.PutExtra(ExtraIntent, target);
			if (title != null) chooser.PutExtra(ExtraTitle, title);
			return chooser;
		}

		/// <summary>Explicit intents resolve to their activity; implicit ones to an outside app when the
		/// device knows one (see Android.Host.ActivityStack.OutsideHandlers).</summary>
		public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm) =>
			ComponentType != null ? Component : Android.Host.ActivityStack.ResolvesOutside(this) ? new ComponentName("outside", Action ?? "") : null;

		public override string ToString()
		{
			var parts = new List<string>();
			if (Action != null) parts.Add("act=" + Action);
			if (_categories.Count > 0) parts.Add("cat=[" + string.Join(",", _categories) + "]");
			if (Data != null) parts.Add("dat=" + Data);
			if (Type != null) parts.Add("typ=" + Type);
			if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
			if (ComponentType != null) parts.Add("cmp=" + ComponentType.Name);
			if (_extras != null && !_extras.IsEmpty) parts.Add("extras=" + _extras);
			return "Intent { " + string.Join(" ", parts) + " }";
		}
	}

	public class ClipData : Java.Lang.Object
	{
		public class Item : Java.Lang.Object
		{
			public Item(Uri uri) { Uri = uri; }
			public Item(string text) { Text = text; }
			public Uri Uri { get; }
			public string Text { get; }
		}

		readonly List<Item> _items = new List<Item>();
		/// <summary>
		/// mimeTypes is ignored here, where Android keeps them in the clip's description.
		/// </summary>
		public ClipData(string label, string[] mimeTypes, Item item) { Label = label; _items.Add(item); }
		public string Label { get; }
		public int ItemCount => _items.Count;
		public Item GetItemAt(int index) => _items[index];
		public void AddItem(Item item) => _items.Add(item);
		public static ClipData NewRawUri(string label, Uri uri) => new ClipData(label, new[] { "text/uri-list" }, new Item(uri));
		public static ClipData NewPlainText(string label, string text) => new ClipData(label, new[] { "text/plain" }, new Item(text));
	}
}
