// The device stand-in (no Android counterpart): starts the app on the Android stand-in as the launcher
// (or another app sharing images) would, from the app's AndroidManifest.xml, and acts as the user:
// typed commands tap, type, drag and pick, and the screen comes back as text (ScreenText). Program.Main
// and the tests drive the same session. The stand-in's host state is static: one device per process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Phototastic.Device
{
	/// <summary>A user command the device can't carry out (no such view, nothing pending...).</summary>
	public class DeviceException : Exception
	{
		public DeviceException(string message) : base(message) { }
	}

	public sealed partial class DeviceSession
	{
		static readonly XNamespace A = Resources.AndroidNs;
		static DeviceSession _current;

		/// <summary>Bound of the wait for the UI after each command, and how long a still-running async
		/// method may stay silent before the device looks anyway.</summary>
		public int IdleTimeoutMs { get; set; } = 30000;
		public int QuietMs { get; set; } = 3000;
		public string AppDir { get; }
		public string DeviceDir => DeviceStorage.Root;
		public Assembly App { get; }
		public XElement Manifest { get; }
		/// <summary>The activity on top of the app's stack.</summary>
		public Activity Activity => ActivityStack.Top;
		public bool QuitRequested { get; private set; }
		/// <summary>The device of this process (null until Start).</summary>
		public static DeviceSession Current => _current;

		/// <summary>Starts the app found next to this program (PhototasticAndroid.dll, AndroidManifest.xml, Resources/, Assets/).</summary>
		public static DeviceSession Start(string deviceDir, params string[] share) => StartFrom(AppContext.BaseDirectory, deviceDir, share);

		public static DeviceSession StartFrom(string appDir, string deviceDir, params string[] share)
		{
			if (_current != null) throw new InvalidOperationException("The device is already on (one device per process): use Launch to start the app again.");
			_current = new DeviceSession(appDir, deviceDir);
			_current.Launch(share);
			return _current;
		}

		DeviceSession(string appDir, string deviceDir)
		{
			AppDir = Path.GetFullPath(appDir);
			// storage first: nothing may touch the device folder before it is known
			DeviceStorage.Root = deviceDir;
			System.Environment.SetEnvironmentVariable(PCLStorage.FileSystem.StorageRootVariable, DeviceStorage.FilesDir);
			DeviceStorage.AssetsDir = Path.Combine(AppDir, "Assets");
			Manifest = XDocument.Load(Path.Combine(AppDir, "AndroidManifest.xml")).Root;
			Context.AppPackageName = (string)Manifest.Attribute("package") ?? Context.AppPackageName;
			var dll = Path.Combine(AppDir, "PhototasticAndroid.dll");
			App = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "PhototasticAndroid")
				?? (File.Exists(dll) ? Assembly.LoadFrom(dll) : Assembly.Load("PhototasticAndroid"));
			// the generated Resource classes (one per namespace the code names) and the res folder they came from
			var resDir = Path.Combine(AppDir, "Resources");
			foreach (var r in TypesOf(App).Where(t => t.Name == "Resource" && (t.GetNestedType("Id") != null || t.GetNestedType("Layout") != null)))
			{
				Resources.Register(r, resDir);
				resDir = null;
			}
			// as on Android, the app's trace and debug output goes to the log
			System.Diagnostics.Trace.Listeners.Add(new LogcatListener());
			UiThread.Start();
		}

		sealed class LogcatListener : System.Diagnostics.TraceListener
		{
			public override void Write(string message) => WriteLine(message);
			public override void WriteLine(string message) => Logcat.Write('D', "mono", message);
		}

		static IEnumerable<Type> TypesOf(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		/// <summary>The manifest's activities whose intent filters take the action (and mime type).</summary>
		Type ActivityFor(string action, string category, string mime)
		{
			var el = Manifest.Descendants("activity").FirstOrDefault(act => act.Elements("intent-filter").Any(f =>
				f.Elements("action").Any(x => (string)x.Attribute(A + "name") == action)
				&& (category == null || f.Elements("category").Any(x => (string)x.Attribute(A + "name") == category))
				&& (mime == null || f.Elements("data").Any(d => MimeMatches((string)d.Attribute(A + "mimeType"), mime)))));
			if (el == null) throw new DeviceException($"no activity in the manifest takes {action} {mime}");
			return TypeOf((string)el.Attribute(A + "name"));
		}

		static bool MimeMatches(string pattern, string mime) =>
			pattern != null && (pattern == mime || pattern.EndsWith("/*") && mime.StartsWith(pattern.Substring(0, pattern.Length - 1)));

		Type TypeOf(string name)
		{
			if (name.StartsWith(".")) name = (string)Manifest.Attribute("package") + name;
			return App.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
				?? throw new DeviceException("the manifest names " + name + ", which the app does not have");
		}

		/// <summary>Starts the app as the launcher does, or (with files) as another app sharing those images
		/// does (SEND / SEND_MULTIPLE, image/*, content:// URIs the content resolver answers with _data).
		/// A running app's activities are closed first: the launch begins a new task.</summary>
		public string Launch(params string[] share)
		{
			Intent intent;
			Type type;
			if (share == null || share.Length == 0)
			{
				intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
				type = ActivityFor(Intent.ActionMain, Intent.CategoryLauncher, null);
			}
			else
			{
				var uris = share.Select(f => ContentResolver.MediaUri(OnDevice(f))).ToList();
				intent = new Intent(uris.Count == 1 ? Intent.ActionSend : Intent.ActionSendMultiple);
				intent.SetType(uris.Count == 1 ? ContentResolver.MimeOf(share[0]) : "image/*");
				if (uris.Count == 1) intent.PutExtra(Intent.ExtraStream, uris[0]);
				else intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris.Cast<IParcelable>().ToList());
				type = ActivityFor(intent.Action, null, intent.Type);
			}
			if (ActivityStack.Activities.Count > 0) intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
			ActivityStack.Launch(type, intent);
			return Idle();
		}

		/// <summary>A file as the device holds it: files from outside the device folder are copied into Pictures/ first.</summary>
		static string OnDevice(string file)
		{
			var full = Path.GetFullPath(file);
			if (!File.Exists(full)) throw new DeviceException("no file " + file);
			if (full.StartsWith(DeviceStorage.Root + Path.DirectorySeparatorChar)) return full;
			var copy = Path.Combine(DeviceStorage.PicturesDir, Path.GetFileName(full));
			File.Copy(full, copy, true);
			return copy;
		}

		/// <summary>Runs one command line and returns what it printed followed by the screen.</summary>
		public string Run(string line)
		{
			var output = new StringBuilder();
			var parts = (line ?? "").Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return "";
			var rest = parts.Length > 1 ? parts[1].Trim() : "";
			var args = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				var said = Execute(parts[0].ToLowerInvariant(), rest, args);
				if (said != null) output.AppendLine(said);
			}
			catch (DeviceException e) { output.AppendLine("device: " + e.Message); }
			catch (Exception e) { output.AppendLine("device: failed: " + e); }
			if (QuitRequested) return output.ToString();
			var idle = Idle();
			if (idle != null) output.AppendLine(idle);
			output.Append(ScreenText());
			return output.ToString();
		}

		/// <summary>Waits (bounded) until the UI loop and the app's pending work are idle; null when it is.</summary>
		public string Idle()
		{
			var busy = $"device: the UI is still busy after {IdleTimeoutMs / 1000} s";
			var deadline = DateTime.UtcNow.AddMilliseconds(IdleTimeoutMs);
			if (!UiThread.WaitIdle(IdleTimeoutMs, QuietMs)) return busy;
			// a progress dialog (nothing to tap on it) while the app's async work goes on: not the user's turn yet
			var quietSince = DateTime.UtcNow;
			while (UiThread.PendingAsyncOperations > 0 && UiThread.Send(() => ProgressOnly()))
			{
				if (!UiThread.IsIdle) quietSince = DateTime.UtcNow;
				else if ((DateTime.UtcNow - quietSince).TotalMilliseconds > QuietMs) break;
				if (DateTime.UtcNow > deadline) return busy;
				System.Threading.Thread.Sleep(20);
			}
			return UiThread.WaitIdle(IdleTimeoutMs, QuietMs) ? null : busy;
		}

		static bool ProgressOnly() =>
			Screen.Windows.Count > 0 && Permissions.Pending.Count == 0 && ActivityStack.PendingResults.Count == 0
			&& !Shown(Screen.Windows.Last().Root).Any(v => v.Clickable || v.LongClickable || v.HasOnClickListeners);

		string Execute(string command, string rest, string[] args)
		{
			switch (command)
			{
				case "screen":
				case "wait": return null;
				case "quit": QuitRequested = true; return null;
				case "tap": return Tap(rest);
				case "longtap": { var v = Find(args.FirstOrDefault(), Rest(rest, 1)); return OnUi(() => v.PerformLongClick() ? null : "device: nobody handled the long tap on " + v); }
				case "item": Need(args, 2, "item LISTID[:N] POS [CHILDID]"); { var list = args[0].Split(':'); return Item(Find(list[0], list.Length > 1 ? list[1] : null), Int(args[1]), args.Length > 2 ? args[2] : null); }
				case "type": Need(args, 2, "type ID TEXT"); return TypeText(FindTypeable(args[0]), Rest(rest, 1) == "\"\"" ? "" : Rest(rest, 1));
				case "seek":
				{
					Need(args, 2, "seek ID|CAPTION VALUE");
					// a slider without an id is reached by the view holding it or by the caption beside it (e.g. TextWithProgressCustomView's)
					var name = string.Join(" ", args.Take(args.Length - 1));
					var found = Find(name, null);
					var sb = UiThread.Send(() => Shown(found).OfType<SeekBar>().FirstOrDefault() ?? TouchableWindows().SelectMany(w => Shown(w.root))
						.Where(v => Same(TextOf(v), name) && v.Parent is ViewGroup).Select(v => Shown((ViewGroup)v.Parent).OfType<SeekBar>().FirstOrDefault()).FirstOrDefault(s => s != null));
					if (sb == null) throw new DeviceException(name + " is not a seek bar");
					int value = Int(args[args.Length - 1]);
					return OnUi(() => { sb.SetProgressFromUser(value); return null; });
				}
				case "drag":
				{
					Need(args, 5, "drag ID X1 Y1 X2 Y2");
					return Drag(Find(args[0], null), Float(args[1]), Float(args[2]), Float(args[3]), Float(args[4]));
				}
				case "pinch":
				{
					Need(args, 3, "pinch ID SCALE ANGLE");
					return Pinch(Find(args[0], null), Float(args[1]), Float(args[2]));
				}
				case "pick": return Pick(args);
				case "grant":
				case "deny":
					if (!Permissions.Answer(command == "grant")) throw new DeviceException("no permission request is waiting");
					return null;
				case "back": ActivityStack.Back(); return null;
				case "push":
				{
					// KEY=VALUE pairs; a value runs (spaces and all) up to the next KEY=
					var data = System.Text.RegularExpressions.Regex.Matches(rest, @"([\w.-]+)=(.*?)(?=\s+[\w.-]+=|$)")
						.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value.Trim());
					if (!Manifest.Descendants("service").Any(s => s.Descendants("action").Any(a => (string)a.Attribute(A + "name") == "com.google.firebase.MESSAGING_EVENT")))
						throw new DeviceException("the manifest has no Firebase messaging service");
					return $"push: delivered to {Firebase.Messaging.FirebaseMessagingService.Deliver(data)} service(s)";
				}
				case "snap":
				{
					Need(args, 1, "snap FILE.png");
					var bmp = WindowRoots.Snapshot();
					var file = Path.GetFullPath(rest);
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					using (var s = File.Create(file)) bmp.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, s);
					return $"snap: {file} ({bmp.Width}x{bmp.Height})";
				}
				default: throw new DeviceException("unknown command " + command + " (screen, tap, longtap, item, type, seek, drag, pinch, pick, grant, deny, back, push, snap, wait, quit)");
			}
		}

		static void Need(string[] args, int n, string usage) { if (args.Length < n) throw new DeviceException("usage: " + usage); }
		static string Rest(string rest, int skip) => string.Join(" ", rest.Split((char[])null, skip + 1, StringSplitOptions.RemoveEmptyEntries).Skip(skip));
		static int Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : throw new DeviceException("not a number: " + s);
		static float Float(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : throw new DeviceException("not a number: " + s);

		/// <summary>Runs the app-facing part of a command on the UI thread (returning what the device says);
		/// the app's exceptions go where the UI loop's go (AndroidEnvironment, else the errors printed with the screen).</summary>
		static string OnUi(Func<string> action) => Ui(action);

		static T Ui<T>(Func<T> action) where T : class => UiThread.Send(() =>
		{
			try { return action(); }
			catch (DeviceException) { throw; }
			catch (Exception e) { UiThread.Report(e); return null; }
		});

		#region finding views

		/// <summary>The windows the user can touch, top-most first (a dialog hides what is under it).</summary>
		static List<(View root, object owner)> TouchableWindows()
		{
			var all = WindowRoots.Visible().Reverse().ToList();
			int dialog = all.FindIndex(w => w.owner is Dialog);
			return dialog >= 0 ? all.Take(dialog + 1).ToList() : all;
		}

		/// <summary>The shown views of a window in screen order (as the screen text lists them).</summary>
		static IEnumerable<View> Shown(View v)
		{
			if (v.Visibility != ViewStates.Visible) yield break;
			yield return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					if (OnScreen(g, g.GetChildAt(i)))
						foreach (var c in Shown(g.GetChildAt(i))) yield return c;
		}

		/// <summary>False for a child scrolled or placed outside its (laid out) parent.</summary>
		static bool OnScreen(ViewGroup g, View c) =>
			g.Width <= 0 || g.Height <= 0 || c.Width <= 0 || c.Height <= 0 ||
			c.Right - g.ScrollX > 0 && c.Left - g.ScrollX < g.Width && c.Bottom - g.ScrollY > 0 && c.Top - g.ScrollY < g.Height;

		public static string IdName(View v) => v.Id == View.NoId ? null : Resources.NameOf(v.Id)?.name;
		static string TextOf(View v) => v is TextView tv ? tv.Text : null;

		/// <summary>The view with that id name (the Nth match, or the one showing that text), else the view
		/// showing the text "id which".</summary>
		View Find(string id, string which)
		{
			if (string.IsNullOrEmpty(id)) throw new DeviceException("which view?");
			return UiThread.Send(() =>
			{
				var views = TouchableWindows().SelectMany(w => Shown(w.root)).ToList();
				var byId = views.Where(v => string.Equals(IdName(v), id, StringComparison.OrdinalIgnoreCase)).ToList();
				if (byId.Count > 0)
				{
					if (string.IsNullOrEmpty(which)) return byId[0];
					if (int.TryParse(which, out var n)) return n >= 0 && n < byId.Count ? byId[n] : throw new DeviceException($"{id} has {byId.Count} matches (0..{byId.Count - 1})");
					return byId.FirstOrDefault(v => Same(TextOf(v) ?? v.ContentDescription, which) || Shown(v).Any(c => Same(TextOf(c), which)))
						?? throw new DeviceException($"no {id} shows \"{which}\"");
				}
				var text = string.IsNullOrEmpty(which) ? id : id + " " + which;
				return views.LastOrDefault(v => Same(TextOf(v), text) || Same(v.ContentDescription, text))
					?? throw new DeviceException($"nothing on the screen is called {text}" + (Screen.Windows.Any(w => w.Owner is Dialog) ? " (a dialog covers the activity)" : ""));
			});
		}

		static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim().Trim('"'), StringComparison.OrdinalIgnoreCase);

		#endregion

		#region touch

		/// <summary>A tap: a press and release at the view's centre through the window's touch dispatch when
		/// the finger reaches it there, else the view's click (as accessibility does). Options-menu items
		/// and notifications are tapped by id name or title too.</summary>
		string Tap(string rest)
		{
			var parts = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) throw new DeviceException("usage: tap ID [N|TEXT]");
			View view;
			try { view = Find(parts[0], parts.Length > 1 ? parts[1] : null); }
			catch (DeviceException) when (TapMenuOrNotification(rest)) { return null; }
			return TapView(view);
		}

		static string TapView(View view) => OnUi(() =>
		{
			var (vx, vy) = VisibleCentre(view);
			var (root, owner, x, y) = WindowPoint(view, vx, vy);
			if (root != null && HitPath(root, x, y).Contains(view))
			{
				long t = Now;
				bool taken = Dispatch(root, owner, MotionEvent.Obtain(t, t, MotionEventActions.Down, x, y, 0));
				Dispatch(root, owner, MotionEvent.Obtain(t, t + 60, MotionEventActions.Up, x, y, 0));
				return taken ? null : "device: nothing took the tap on " + view;
			}
			// out of the finger's reach (covered or scrolled away): the click goes to the view, or bubbles up as a touch would
			for (var v = view; v != null; v = v.Parent as View)
				if (v.PerformClick()) return null;
			return "device: " + view + " does not react to taps";
		});

		/// <summary>The centre (view pixels) of the part of the view its ancestors don't clip away.</summary>
		static (float x, float y) VisibleCentre(View view)
		{
			var loc = new int[2];
			view.GetLocationInWindow(loc);
			float l = loc[0], t = loc[1], r = l + view.Width, b = t + view.Height;
			for (var p = view.Parent as View; p != null; p = p.Parent as View)
			{
				p.GetLocationInWindow(loc);
				float pl = Math.Max(l, loc[0]), pt = Math.Max(t, loc[1]), pr = Math.Min(r, loc[0] + p.Width), pb = Math.Min(b, loc[1] + p.Height);
				if (pr <= pl || pb <= pt) break;
				(l, t, r, b) = (pl, pt, pr, pb);
			}
			view.GetLocationInWindow(loc);
			return ((l + r) / 2 - loc[0], (t + b) / 2 - loc[1]);
		}

		bool TapMenuOrNotification(string text)
		{
			return UiThread.Send(() =>
			{
				var top = ActivityStack.Top;
				var items = (top?.OptionsMenu as Menu)?.Items.Where(i => i.IsVisible).ToList();
				var item = items?.FirstOrDefault(i => string.Equals(Resources.NameOf(i.ItemId)?.name, text, StringComparison.OrdinalIgnoreCase) || Same(i.TitleFormatted, text));
				if (item != null && WindowRoots.Visible().Any(w => w.owner == top))
				{
					try { top.OnOptionsItemSelected(item); } catch (Exception e) { UiThread.Report(e); }
					return true;
				}
				(int id, Notification notification) note;
				lock (Screen.Notifications) note = Screen.Notifications.LastOrDefault(x => Same(x.notification.Title, text) || Same(x.notification.Text, text));
				if (note.notification == null) return false;
				if (note.notification.AutoCancel) NotificationManager.Instance.Cancel(note.id);
				try { note.notification.ContentIntent?.Send(); } catch (Exception e) { UiThread.Report(e); }
				return true;
			});
		}

		static long Now => System.Environment.TickCount64;

		/// <summary>The window showing the view and a point of the view (its own pixels) in screen pixels.</summary>
		static (View root, object owner, float x, float y) WindowPoint(View view, float vx, float vy)
		{
			var root = view.RootView;
			var owner = WindowRoots.Visible().FirstOrDefault(w => w.root == root).owner;
			var loc = new int[2];
			view.GetLocationInWindow(loc);
			return (owner == null ? null : root, owner, loc[0] + vx, loc[1] + vy);
		}

		/// <summary>The views a finger at (x, y) lands in, outermost first, as ViewGroup dispatch picks them (top-most child).</summary>
		static List<View> HitPath(View root, float x, float y)
		{
			var path = new List<View>();
			var v = root;
			var p = new SkiaSharp.SKPoint(x - root.Left, y - root.Top);
			while (v != null)
			{
				path.Add(v);
				View next = null;
				if (v is ViewGroup g)
				{
					var children = Enumerable.Range(0, g.ChildCount).Select(i => (c: g.GetChildAt(i), i)).OrderBy(c => c.c.Z).ThenBy(c => c.i).Select(c => c.c).Reverse();
					foreach (var c in children)
					{
						if (c.Visibility != ViewStates.Visible) continue;
						var m = SkiaSharp.SKMatrix.Concat(SkiaSharp.SKMatrix.CreateTranslation(c.Left - g.ScrollX, c.Top - g.ScrollY), c.Matrix.SKMatrix);
						if (!m.TryInvert(out var inv)) continue;
						var q = inv.MapPoint(p);
						if (q.X < 0 || q.Y < 0 || q.X >= c.Width || q.Y >= c.Height) continue;
						next = c;
						p = q;
						break;
					}
				}
				v = next;
			}
			return path;
		}

		/// <summary>Hands a screen-coordinates event to the window: an activity's DispatchTouchEvent, else the window's root view.</summary>
		static bool Dispatch(View root, object owner, MotionEvent e)
		{
			if (owner is Activity a) return a.DispatchTouchEvent(e);
			e.OffsetLocation(-root.Left, -root.Top);
			return root.DispatchTouchEvent(e);
		}

		/// <summary>A finger pressed at (x1, y1) of the view, moved to (x2, y2) and lifted (view pixels).</summary>
		static string Drag(View view, float x1, float y1, float x2, float y2)
		{
			var (root, owner, sx, sy) = UiThread.Send(() => WindowPoint(view, x1, y1));
			if (root == null) throw new DeviceException(view + " is not on the screen");
			float dx = x2 - x1, dy = y2 - y1;
			long t = Now;
			const int steps = 10;
			Input(root, owner, MotionEvent.Obtain(t, t, MotionEventActions.Down, sx, sy, 0));
			for (int i = 1; i <= steps; i++)
				Input(root, owner, MotionEvent.Obtain(t, t + 16 * i, MotionEventActions.Move, sx + dx * i / steps, sy + dy * i / steps, 0));
			Input(root, owner, MotionEvent.Obtain(t, t + 16 * steps + 16, MotionEventActions.Up, sx + dx, sy + dy, 0));
			return null;
		}

		/// <summary>One touch event as its own message of the UI loop, as Android's input queue delivers it: what the
		/// app posts while handling it (e.g. an animation's start or cancel) runs before the next event.</summary>
		static void Input(View root, object owner, MotionEvent e) => OnUi(() => { Dispatch(root, owner, e); return null; });

		/// <summary>Two fingers about the view's centre spreading by SCALE and turning by ANGLE degrees.</summary>
		static string Pinch(View view, float scale, float angle)
		{
			var (root, owner, cx, cy) = UiThread.Send(() => WindowPoint(view, view.Width / 2f, view.Height / 2f));
			if (root == null) throw new DeviceException(view + " is not on the screen");
			float r0 = UiThread.Send(() => Math.Max(20, Math.Min(view.Width, view.Height) / 6f));
			long t = Now;
			const int steps = 10;
			(float[] xs, float[] ys) At(float k)
			{
				float r = r0 * (1 + (scale - 1) * k), a = (float)(angle * k * Math.PI / 180);
				float ux = (float)Math.Cos(a) * r, uy = (float)Math.Sin(a) * r;
				return (new[] { cx - ux, cx + ux }, new[] { cy - uy, cy + uy });
			}
			var (x0, y0) = At(0);
			Input(root, owner, MotionEvent.Obtain(t, t, MotionEventActions.Down, x0[0], y0[0], 0));
			Input(root, owner, MotionEvent.Obtain(t, t + 8, MotionEventActions.Pointer2Down, x0, y0));
			for (int i = 1; i <= steps; i++)
			{
				var (xs, ys) = At(i / (float)steps);
				Input(root, owner, MotionEvent.Obtain(t, t + 8 + 16 * i, MotionEventActions.Move, xs, ys));
			}
			var (x1, y1) = At(1);
			long end = t + 8 + 16 * steps;
			Input(root, owner, MotionEvent.Obtain(t, end + 8, MotionEventActions.Pointer2Up, x1, y1));
			Input(root, owner, MotionEvent.Obtain(t, end + 16, MotionEventActions.Up, x1[0], y1[0], 0));
			return null;
		}

		#endregion

		#region lists, text, picks

		/// <summary>Taps item POS of a list (scrolled into view first), or a child of that item; on a spinner, selects it.</summary>
		string Item(View list, int pos, string childId)
		{
			var target = Ui(() =>
			{
				View item;
				switch (list)
				{
					case RecyclerView rv:
						int count = rv.GetAdapter()?.ItemCount ?? 0;
						if (pos < 0 || pos >= count) throw new DeviceException($"{IdName(rv)} has {count} items");
						rv.ScrollToPosition(pos);
						WindowRoots.Traverse();
						item = rv.FindViewHolderForAdapterPosition(pos)?.ItemView ?? throw new DeviceException($"item {pos} is not bound");
						break;
					case Spinner sp:
						if (pos < 0 || pos >= sp.Count) throw new DeviceException($"{IdName(sp)} has {sp.Count} items");
						if (childId != null) throw new DeviceException("a spinner item has no children to tap");
						sp.SetSelection(pos);
						return null;
					case ViewGroup g:
						item = g.GetChildAt(pos) ?? throw new DeviceException($"{IdName(g)} has {g.ChildCount} items");
						break;
					default: throw new DeviceException(list + " is not a list");
				}
				if (childId == null) return item;
				return Shown(item).FirstOrDefault(v => string.Equals(IdName(v), childId, StringComparison.OrdinalIgnoreCase))
					?? throw new DeviceException($"item {pos} has no {childId}");
			});
			return target != null ? TapView(target) : null;
		}

		/// <summary>The view with that id, else (a dialog's field built without an id) the only text field of the top-most window.</summary>
		View FindTypeable(string id)
		{
			try { return Find(id, null); }
			catch (DeviceException)
			{
				var fields = UiThread.Send(() => TouchableWindows().Take(1).SelectMany(w => Shown(w.root)).OfType<EditText>().ToList());
				if (fields.Count == 1) return fields[0];
				throw;
			}
		}

		static string TypeText(View view, string text)
		{
			if (!(view is EditText et)) throw new DeviceException(view + " takes no typing");
			return OnUi(() =>
			{
				et.RequestFocus();
				et.Text = text;
				et.SetSelection(text.Length);
				return null;
			});
		}

		/// <summary>The gallery or camera answering the oldest request for a result: RESULT_OK with the
		/// files (the camera writes the first into its EXTRA_OUTPUT; a gallery hands back a content URI
		/// as data, or ClipData for several). No files: the user backs out (RESULT_CANCELED).</summary>
		static string Pick(string[] files)
		{
			var pending = ActivityStack.PendingResults.FirstOrDefault() ?? throw new DeviceException("no app waits for a picture");
			if (files.Length == 0) { ActivityStack.AnswerPending(Result.Canceled, null); return "pick: canceled"; }
			var paths = files.Select(OnDevice).ToList();
			var asked = pending.Intent;
			if (asked.Action == Intent.ActionChooser && asked.GetParcelableExtra(Intent.ExtraIntent) is Intent inner) asked = inner;
			Intent data = null;
			if (asked.Action == Android.Provider.MediaStore.ActionImageCapture && asked.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output)
			{
				var target = ContentResolver.PathOf(output) ?? throw new DeviceException("the camera can't write to " + output);
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(paths[0], target, true);
			}
			else
			{
				var uris = paths.Select(ContentResolver.MediaUri).ToList();
				data = new Intent();
				if (uris.Count == 1) data.SetData(uris[0]);
				else
				{
					var clip = new ClipData("images", new[] { "image/*" }, new ClipData.Item(uris[0]));
					foreach (var u in uris.Skip(1)) clip.AddItem(new ClipData.Item(u));
					data.ClipData = clip;
				}
			}
			ActivityStack.AnswerPending(Result.Ok, data);
			return "pick: " + string.Join(", ", paths);
		}

		#endregion
	}
}
