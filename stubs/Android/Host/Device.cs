// Part of the Android stand-in with no Android counterpart: where the device keeps its files, what
// is on its screen besides activities (dialogs, popups, toasts, notifications), the permission
// requests waiting for an answer, and the log (logcat).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;

namespace Android.Host
{
	/// <summary>The device folder. Layout: Pictures/ (the gallery), Download/, data/files (app files),
	/// data/cache, data/shared_prefs; the app's Assets folder is read from AssetsDir.</summary>
	public static class DeviceStorage
	{
		static string _root = Path.GetFullPath("phone");

		public static string Root
		{
			get => _root;
			set => _root = Path.GetFullPath(value);
		}

		/// <summary>The app's Assets folder (read-only assets); set by the device.</summary>
		public static string AssetsDir { get; set; } = Path.GetFullPath("Assets");

		static string Dir(params string[] parts)
		{
			var p = Path.Combine(new[] { Root }.Concat(parts).ToArray());
			Directory.CreateDirectory(p);
			return p;
		}

		public static string ExternalDir => Dir();
		public static string PicturesDir => Dir("Pictures");
		public static string FilesDir => Dir("data", "files");
		public static string CacheDir => Dir("data", "cache");
		public static string SharedPrefsDir => Dir("data", "shared_prefs");
	}

	/// <summary>Windows shown over the activities (dialogs and popups, in z-order), toasts and notifications.</summary>
	public static class Screen
	{
		public sealed class ShownWindow
		{
			public ShownWindow(object owner, View root, string kind) { Owner = owner; Root = root; Kind = kind; }
			/// <summary>The Dialog or PopupWindow.</summary>
			public object Owner { get; }
			public View Root { get; }
			public string Kind { get; }
		}

		public static readonly List<ShownWindow> Windows = new List<ShownWindow>();
		/// <summary>Toast texts shown and not yet taken by the device.</summary>
		public static readonly List<string> Toasts = new List<string>();
		/// <summary>Notifications posted (id, notification), latest last.</summary>
		public static readonly List<(int id, Notification notification)> Notifications = new List<(int, Notification)>();

		/// <summary>Device screen size in pixels and density (1080x1920 at 3.0 = 360x640 dp, a common phone).</summary>
		public static int WidthPixels = 1080, HeightPixels = 1920;
		public static float Density = 3f;

		public static void Show(object owner, View root, string kind)
		{
			Dismiss(owner);
			Windows.Add(new ShownWindow(owner, root, kind));
			root.AttachToWindow(owner);
			root.RequestLayout();
		}

		public static void Dismiss(object owner)
		{
			foreach (var w in Windows.Where(w => w.Owner == owner).ToList())
			{
				Windows.Remove(w);
				w.Root.DetachFromWindow();
			}
		}

		public static bool IsShowing(object owner) => Windows.Any(w => w.Owner == owner);

		public static List<string> TakeToasts()
		{
			lock (Toasts)
			{
				var t = Toasts.ToList();
				Toasts.Clear();
				return t;
			}
		}
	}

	/// <summary>Granted permissions and the requests the user hasn't answered yet.</summary>
	public static class Permissions
	{
		public sealed class Request
		{
			public Activity Activity;
			public string[] Names;
			public int RequestCode;
		}

		public static readonly HashSet<string> Granted = new HashSet<string>();
		public static readonly List<Request> Pending = new List<Request>();

		/// <summary>Answers the oldest pending request (grant or deny all it asked), on the UI thread.</summary>
		public static bool Answer(bool grant)
		{
			Request r;
			lock (Pending)
			{
				if (Pending.Count == 0) return false;
				r = Pending[0];
				Pending.RemoveAt(0);
			}
			UiThread.Post(() =>
			{
				if (grant) foreach (var n in r.Names) Granted.Add(n);
				var results = r.Names.Select(n => Granted.Contains(n) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied).ToArray();
				r.Activity.OnRequestPermissionsResult(r.RequestCode, r.Names, results);
				ActivityStack.ResumeAfterPermission(r.Activity);
			});
			return true;
		}
	}

	/// <summary>The device log: Android.Util.Log and the record-only services write here (and to stderr).</summary>
	public static class Logcat
	{
		public static readonly List<string> Lines = new List<string>();
		public static bool Echo = true;

		public static void Write(char level, string tag, string message)
		{
			var line = $"{level}/{tag}: {message}";
			lock (Lines) Lines.Add(line);
			if (Echo) Console.Error.WriteLine(line);
		}
	}
}
