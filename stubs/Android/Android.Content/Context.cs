// Stand-in for Android.Content.Context/ContextWrapper, ISharedPreferences and friends (Mono.Android).
// Files live in the device folder (Android.Host.DeviceStorage); shared preferences persist as one
// JSON file per name under data/shared_prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768, MultiProcess = 4 }

	public partial class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string InputMethodService = "input_method";
		public const string NotificationService = "notification";
		public const string ConnectivityService = "connectivity";
		public const string WindowService = "window";
		public const string ClipboardService = "clipboard";
		public const string AudioService = "audio";
		public const string VibratorService = "vibrator";

		/// <summary>The application id from the manifest; set by the device.</summary>
		public static string AppPackageName = "com.galdaria.phototastic";

		static readonly Dictionary<string, SharedPreferences> Prefs = new Dictionary<string, SharedPreferences>();

		public Context() { }
		protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Resources Resources => Resources.App;
		public virtual AssetManager Assets => AssetManager.Instance;
		public virtual string PackageName => AppPackageName;
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual ContentResolver ContentResolver => ContentResolver.Instance;
		public virtual Looper MainLooper => Looper.MainLooper;
		public virtual Context ApplicationContext => Android.App.Application.Context;
		public virtual Java.IO.File FilesDir => new Java.IO.File(DeviceStorage.FilesDir);
		public virtual Java.IO.File CacheDir => new Java.IO.File(DeviceStorage.CacheDir);
		/// <summary>
		/// Unlike Android, where this folder lies on external storage, this stub returns the same
		/// cache folder as CacheDir.
		/// </summary>
		public virtual Java.IO.File ExternalCacheDir => new Java.IO.File(DeviceStorage.CacheDir);
		public virtual Resources.Theme Theme => new Resources.Theme();

		public virtual Java.IO.File GetExternalFilesDir(string type)
		{
			var dir = Path.Combine(DeviceStorage.ExternalDir, "Android", "data", PackageName, "files", type ?? "");
			Directory.CreateDirectory(dir);
			return new Java.IO.File(dir);
		}

		public string GetString(int resId) => Resources.GetString(resId);
		public string GetString(int resId, params object[] formatArgs) => Resources.GetString(resId, formatArgs);

		/// <summary>
		/// Only four service names give an object here; window, clipboard, audio and vibrator give
		/// null in this stub, where Android returns their managers.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
				case InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
				case NotificationService: return Android.App.NotificationManager.Instance;
				case ConnectivityService: return Android.Net.ConnectivityManager.Instance;
				default: return null;
			}
		}

		/// <summary>
		/// The mode argument is ignored by this stub; each name maps to one shared instance, cached
		/// by its file path.
		/// </summary>
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			lock (Prefs)
			{
				var file = Path.Combine(DeviceStorage.SharedPrefsDir, name + ".json");
				if (!Prefs.TryGetValue(file, out var p)) Prefs[file] = p = new SharedPreferences(file);
				return p;
			}
		}

		public virtual void StartActivity(Intent intent) => ActivityStack.Start(this, intent, -1);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));

		/// <summary>Broadcasts have no receivers on this device: recorded in the log.</summary>
		public virtual void SendBroadcast(Intent intent)
		{
			lock (ActivityStack.Broadcasts) ActivityStack.Broadcasts.Add(intent);
			Logcat.Write('I', "Broadcast", intent.ToString());
		}

		public virtual void GrantUriPermission(string toPackage, Android.Net.Uri uri, ActivityFlags modeFlags) =>
			Logcat.Write('I', "UriPermission", $"grant {modeFlags} on {uri} to {toPackage}");

		public virtual Permission CheckSelfPermission(string permission) =>
			Permissions.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }
		public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
		protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
		/// <summary>
		/// Android's ContextWrapper forwards its calls to this base context; in this stub it is
		/// only stored, and every member keeps Context's behaviour.
		/// </summary>
		public virtual Context BaseContext { get; private set; }
	}

	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		IDictionary<string, object> All { get; }
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		bool GetBoolean(string key, bool defValue);
		float GetFloat(string key, float defValue);
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		bool Commit();
		void Apply();
	}

	/// <summary>Preferences kept in memory and written to their file on Commit/Apply.</summary>
	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly string _file;
		readonly Dictionary<string, JsonElement> _values = new Dictionary<string, JsonElement>();

		public SharedPreferences(string file)
		{
			_file = file;
			if (File.Exists(file))
			{
				try
				{
					foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
						_values[kv.Key] = kv.Value;
				}
				catch (JsonException e) { Logcat.Write('W', "SharedPreferences", "unreadable " + file + ": " + e.Message); }
			}
		}

		public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }
		public ISharedPreferencesEditor Edit() => new Editor(this);
		/// <summary>
		/// Values come back as their JSON text, so numbers and booleans appear as strings, unlike
		/// Android, which keeps their types.
		/// </summary>
		public IDictionary<string, object> All { get { lock (_values) return _values.ToDictionary(k => k.Key, k => (object)k.Value.ToString()); } }

		T Get<T>(string key, T defValue, Func<JsonElement, T> read)
		{
			lock (_values)
			{
				if (!_values.TryGetValue(key, out var v) || v.ValueKind == JsonValueKind.Null) return defValue;
				try { return read(v); }
				catch (InvalidOperationException) { throw new Java.Lang.RuntimeException("ClassCastException: " + key); }
			}
		}

		public string GetString(string key, string defValue) => Get(key, defValue, v => v.GetString());
		public int GetInt(string key, int defValue) => Get(key, defValue, v => v.GetInt32());
		public long GetLong(string key, long defValue) => Get(key, defValue, v => v.GetInt64());
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue, v => v.GetBoolean());
		public float GetFloat(string key, float defValue) => Get(key, defValue, v => v.GetSingle());

		void Apply(Dictionary<string, object> puts, HashSet<string> removes, bool clear)
		{
			lock (_values)
			{
				if (clear) _values.Clear();
				foreach (var r in removes) _values.Remove(r);
				foreach (var p in puts) _values[p.Key] = JsonSerializer.SerializeToElement(p.Value);
				Directory.CreateDirectory(Path.GetDirectoryName(_file));
				File.WriteAllText(_file, JsonSerializer.Serialize(_values));
			}
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _owner;
			readonly Dictionary<string, object> _puts = new Dictionary<string, object>();
			readonly HashSet<string> _removes = new HashSet<string>();
			bool _clear;

			public Editor(SharedPreferences owner) { _owner = owner; }
			/// <summary>
			/// A null value is stored as JSON null, so Contains still reports the key; Android
			/// treats putting null as removing it.
			/// </summary>
			ISharedPreferencesEditor Put(string key, object value) { _puts[key] = value; _removes.Remove(key); return this; }
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor Remove(string key) { _removes.Add(key); _puts.Remove(key); return this; }
			public ISharedPreferencesEditor Clear() { _clear = true; return this; }
			public bool Commit() { _owner.Apply(_puts, _removes, _clear); _puts.Clear(); _removes.Clear(); _clear = false; return true; }
			/// <summary>
			/// Apply writes at once on the calling thread in this stub, whereas Android writes to
			/// disk in the background.
			/// </summary>
			public void Apply() => Commit();
		}
	}

	public interface IDialogInterface : Android.Runtime.IJavaObject
	{
		void Cancel();
		void Dismiss();
	}

	public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
	{
		void OnCancel(IDialogInterface dialog);
	}

	public static class DialogInterface
	{
		public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public ComponentName(Context pkg, Type cls) { PackageName = pkg?.PackageName ?? Context.AppPackageName; ClassName = cls.FullName; }
		public string PackageName { get; }
		public string ClassName { get; }
	}
}
