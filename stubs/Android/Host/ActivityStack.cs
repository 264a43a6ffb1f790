// Part of the Android stand-in with no Android counterpart: the activity manager of the device.
// It owns the task's activity stack and drives each activity's lifecycle on the UI thread; intents
// that leave the app (gallery/camera picks, share choosers, store pages, browser) become "outside"
// screens the device answers (pick) or leaves (back); permission requests wait in Permissions.Pending.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.Host
{
	public static class ActivityStack
	{
		/// <summary>An outside app's screen on top of ours: what it was asked (Intent), and who waits
		/// for its result (Requester with RequestCode, or null / -1).</summary>
		public sealed class OutsideScreen
		{
			public Intent Intent;
			public Activity Requester;
			public int RequestCode = -1;
			public override string ToString() => (Requester != null ? $"[for result {RequestCode}] " : "") + Intent;
		}

		static readonly List<Activity> Stack = new List<Activity>();

		/// <summary>The app's activities, bottom first.</summary>
		public static IReadOnlyList<Activity> Activities { get { lock (Stack) return Stack.ToList(); } }
		/// <summary>The activity the user sees (the top of the stack).</summary>
		public static Activity Top { get { lock (Stack) return Stack.LastOrDefault(a => !a.IsFinishing) ?? Stack.LastOrDefault(); } }
		/// <summary>Outside screens over the app, top-most last.</summary>
		public static readonly List<OutsideScreen> Outside = new List<OutsideScreen>();
		/// <summary>Outside screens that wait for a result (gallery or camera picks), oldest first.</summary>
		public static List<OutsideScreen> PendingResults { get { lock (Outside) return Outside.Where(o => o.Requester != null).ToList(); } }
		/// <summary>Every intent that left the app, in order.</summary>
		public static readonly List<Intent> StartedOutside = new List<Intent>();
		public static readonly List<Intent> Broadcasts = new List<Intent>();
		/// <summary>Raised (on the UI thread) when the last activity finished: the app is closed.</summary>
		public static event Action Closed;

		/// <summary>The outside apps the device has, by intent action (package names).</summary>
		public static readonly Dictionary<string, string[]> OutsideHandlers = new Dictionary<string, string[]>
		{
			[Intent.ActionSend] = new[] { "com.example.messenger", "com.example.mail" },
			[Intent.ActionSendMultiple] = new[] { "com.example.messenger" },
			[Intent.ActionView] = new[] { "com.android.vending", "com.android.chrome" },
			[Intent.ActionPick] = new[] { "com.android.gallery3d" },
			[Intent.ActionGetContent] = new[] { "com.android.gallery3d" },
			[Intent.ActionOpenDocument] = new[] { "com.android.documentsui" },
			[Android.Provider.MediaStore.ActionImageCapture] = new[] { "com.android.camera" },
			[Intent.ActionChooser] = new[] { "android" },
		};

		public static IEnumerable<string> OutsideHandlersFor(Intent intent) =>
			intent.Action != null && OutsideHandlers.TryGetValue(intent.Action, out var pkgs) ? pkgs : Enumerable.Empty<string>();

		public static bool ResolvesOutside(Intent intent) => OutsideHandlersFor(intent).Any();

		/// <summary>Starts the app as the launcher (or another app sharing to it) would.</summary>
		public static void Launch(Type activityType, Intent intent = null)
		{
			intent = intent ?? new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
			intent.ComponentType = activityType;
			intent.AddFlags(ActivityFlags.NewTask);
			Start(Application.Context, intent, -1);
		}

		/// <summary>startActivity / startActivityForResult: the switch happens on the UI thread.</summary>
		public static void Start(Context from, Intent intent, int requestCode)
		{
			var requester = from as Activity;
			if (intent.ComponentType == null)
			{
				if (!ResolvesOutside(intent)) throw new ActivityNotFoundException("No Activity found to handle " + intent);
				lock (StartedOutside) StartedOutside.Add(intent);
				UiThread.Post(() =>
				{
					var o = new OutsideScreen { Intent = intent, Requester = requestCode >= 0 ? requester : null, RequestCode = requestCode };
					lock (Outside) Outside.Add(o);
					Top?.PerformPause();
					Top?.PerformStop();
					Logcat.Write('I', "ActivityManager", "START outside " + o);
				});
				return;
			}
			if (!typeof(Activity).IsAssignableFrom(intent.ComponentType)) throw new ActivityNotFoundException("Not an activity: " + intent.ComponentType);
			UiThread.Post(() => StartNow(requester, intent, requestCode));
		}

		static void StartNow(Activity requester, Intent intent, int requestCode)
		{
			Logcat.Write('I', "ActivityManager", "START " + intent);
			var type = intent.ComponentType;
			var flags = intent.Flags;
			var previous = Top;

			if (flags.HasFlag(ActivityFlags.ClearTask) && flags.HasFlag(ActivityFlags.NewTask))
			{
				foreach (var a in Activities.AsEnumerable().Reverse()) Destroy(a);
				previous = null;
			}
			else if (flags.HasFlag(ActivityFlags.ClearTop) || (flags.HasFlag(ActivityFlags.SingleTop) && previous?.GetType() == type))
			{
				var existing = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
				if (existing != null && (flags.HasFlag(ActivityFlags.ClearTop) || existing == previous))
				{
					foreach (var a in Activities.Where(a => Stack.IndexOf(a) > Stack.IndexOf(existing)).Reverse().ToList()) Destroy(a);
					if (flags.HasFlag(ActivityFlags.SingleTop) || existing == previous)
					{
						if (existing.State == ActivityState.Resumed) existing.PerformPause();
						existing.PerformNewIntent(intent);
						if (existing.State == ActivityState.Stopped) existing.PerformRestart();
						existing.PerformResume();
						return;
					}
					Destroy(existing);
					previous = Top;
				}
			}

			previous?.PerformPause();
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			if (requestCode >= 0) { activity.ResultTo = requester; activity.RequestCode = requestCode; }
			lock (Stack) Stack.Add(activity);
			activity.PerformCreate(null);
			if (activity.IsFinishing) { FinishNow(activity); return; }
			activity.PerformStart();
			activity.PerformResume();
			if (previous != null && !previous.IsDestroyed)
			{
				previous.PerformStop();
				if (previous.Attribute?.NoHistory == true && !previous.IsFinishing) { previous.IsFinishing = true; FinishNow(previous); }
			}
		}

		/// <summary>Activity.Finish: the activity leaves on the UI thread; the one under it comes back
		/// (and gets the result first when it asked for one).</summary>
		public static void Finish(Activity activity)
		{
			if (activity.IsFinishing) return;
			activity.IsFinishing = true;
			UiThread.Post(() => FinishNow(activity));
		}

		static void FinishNow(Activity activity)
		{
			bool wasTop = Top == activity || Stack.LastOrDefault() == activity;
			if (activity.State == ActivityState.Resumed) activity.PerformPause();
			lock (Stack) Stack.Remove(activity);
			var next = Stack.LastOrDefault();
			if (wasTop && next != null && !next.IsFinishing)
			{
				if (activity.ResultTo == next && activity.RequestCode >= 0)
					next.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
				if (next.State == ActivityState.Stopped) next.PerformRestart();
				if (next.State != ActivityState.Resumed) next.PerformResume();
			}
			else if (activity.ResultTo != null && activity.RequestCode >= 0 && !activity.ResultTo.IsDestroyed)
				activity.ResultTo.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
			activity.PerformStop();
			activity.PerformDestroy();
			Logcat.Write('I', "ActivityManager", "FINISHED " + activity);
			if (Stack.Count == 0) Closed?.Invoke();
		}

		static void Destroy(Activity a)
		{
			a.IsFinishing = true;
			if (a.State == ActivityState.Resumed) a.PerformPause();
			a.PerformStop();
			lock (Stack) Stack.Remove(a);
			a.PerformDestroy();
		}

		/// <summary>The back key: closes the top dialog/popup, else leaves an outside screen (no result),
		/// else lets the top activity handle it.</summary>
		public static void Back()
		{
			UiThread.Post(() =>
			{
				var w = Screen.Windows.LastOrDefault();
				if (w != null)
				{
					if (w.Owner is Dialog d) d.OnBackPressed();
					else if (w.Owner is Android.Widget.PopupWindow p) p.Dismiss();
					return;
				}
				OutsideScreen o;
				lock (Outside) o = Outside.LastOrDefault();
				if (o != null) { ReturnFromOutside(o, Result.Canceled, null); return; }
				Top?.OnBackPressed();
			});
		}

		/// <summary>Answers the oldest outside screen waiting for a result (e.g. a gallery pick) and
		/// returns to the app. False when none waits.</summary>
		public static bool AnswerPending(Result resultCode, Intent data)
		{
			var o = PendingResults.FirstOrDefault();
			if (o == null) return false;
			UiThread.Post(() => ReturnFromOutside(o, resultCode, data));
			return true;
		}

		/// <summary>The user picks these image files in the outside app waiting for a result: a camera
		/// writes the first to its EXTRA_OUTPUT; a gallery answers their media-store URIs (Data for one,
		/// ClipData for several). False when nothing waits.</summary>
		public static bool AnswerPick(params string[] files)
		{
			var o = PendingResults.FirstOrDefault();
			if (o == null || files.Length == 0) return false;
			Intent data = null;
			if (o.Intent.Action == Android.Provider.MediaStore.ActionImageCapture)
			{
				var output = o.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
				var target = ContentResolver.PathOf(output);
				if (target != null)
				{
					System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
					System.IO.File.Copy(files[0], target, true);
				}
				else data = new Intent().PutExtra("data", Android.Graphics.BitmapFactory.DecodeFile(files[0]));
			}
			else
			{
				var uris = files.Select(ContentResolver.MediaUri).ToList();
				data = new Intent().SetData(uris[0]);
				if (uris.Count > 1)
				{
					data.ClipData = ClipData.NewRawUri("images", uris[0]);
					foreach (var u in uris.Skip(1)) data.ClipData.AddItem(new ClipData.Item(u));
				}
			}
			UiThread.Post(() => ReturnFromOutside(o, Result.Ok, data));
			return true;
		}

		/// <summary>The intent another app sends when the user shares these images to this app.</summary>
		public static Intent ShareIntent(params string[] files)
		{
			var uris = files.Select(f => (IParcelable)ContentResolver.MediaUri(f)).ToList();
			var intent = new Intent(uris.Count == 1 ? Intent.ActionSend : Intent.ActionSendMultiple).SetType("image/*");
			if (uris.Count == 1) intent.PutExtra(Intent.ExtraStream, uris[0]);
			else intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
			return intent;
		}

		static void ReturnFromOutside(OutsideScreen o, Result resultCode, Intent data)
		{
			lock (Outside) Outside.Remove(o);
			Logcat.Write('I', "ActivityManager", $"back from outside ({resultCode}) " + o);
			var top = Top;
			if (o.Requester != null && !o.Requester.IsDestroyed) o.Requester.PerformActivityResult(o.RequestCode, resultCode, data);
			if (Outside.Count > 0 || top == null) return;
			if (top.State == ActivityState.Stopped) top.PerformRestart();
			if (top.State != ActivityState.Resumed) top.PerformResume();
		}

		/// <summary>ActivityCompat.RequestPermissions: answered at once for granted permissions, else
		/// left pending for the device's grant/deny (the activity is paused meanwhile).</summary>
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
		{
			UiThread.Post(() =>
			{
				if (permissions.All(p => Permissions.Granted.Contains(p)))
				{
					activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray());
					return;
				}
				lock (Permissions.Pending) Permissions.Pending.Add(new Permissions.Request { Activity = activity, Names = permissions, RequestCode = requestCode });
				activity.PerformPause();
			});
		}

		internal static void ResumeAfterPermission(Activity activity)
		{
			if (Top == activity && activity.State == ActivityState.Paused && Outside.Count == 0) activity.PerformResume();
		}
	}

	/// <summary>Lays out the windows (top activity, dialogs, popups) when their views asked for it,
	/// after the UI queue drains, as Android's traversal does before a frame.</summary>
	public static class WindowRoots
	{
		static volatile bool _scheduled = true;

		static WindowRoots() { UiThread.Drained += Traverse; }

		/// <summary>As Android's traversal barrier: work posted after a layout request runs after the layout.</summary>
		public static void ScheduleTraversal()
		{
			if (_scheduled) return;
			_scheduled = true;
			UiThread.Post(Traverse);
		}

		/// <summary>The roots on screen, bottom first, with the owner that places them.</summary>
		public static IEnumerable<(View root, object owner)> Visible()
		{
			var top = ActivityStack.Top;
			if (top != null && ActivityStack.Outside.Count == 0) yield return (top.Window.DecorView, top);
			foreach (var w in Screen.Windows.ToList()) yield return (w.Root, w.Owner);
		}

		public static void Traverse()
		{
			for (int pass = 0; pass < 5 && _scheduled; pass++)
			{
				_scheduled = false;
				foreach (var (root, owner) in Visible().ToList())
				{
					if (!(owner is IWindowHost host)) continue;
					var (ws, hs) = host.MeasureSpecs();
					root.Measure(ws, hs);
					var (x, y) = host.Position(root.MeasuredWidth, root.MeasuredHeight);
					root.Layout(x, y, x + root.MeasuredWidth, y + root.MeasuredHeight);
				}
			}
		}

		/// <summary>Draws what the screen shows (activity, then dialogs and popups) into a new bitmap.</summary>
		public static Android.Graphics.Bitmap Snapshot()
		{
			return UiThread.Send(() =>
			{
				Traverse();
				var bmp = Android.Graphics.Bitmap.CreateBitmap(Screen.WidthPixels, Screen.HeightPixels, Android.Graphics.Bitmap.Config.Argb8888);
				using (var canvas = new Android.Graphics.Canvas(bmp))
				{
					canvas.SKCanvas.Clear(SkiaSharp.SKColors.White);
					foreach (var (root, owner) in Visible().ToList())
					{
						if (owner is Dialog) canvas.SKCanvas.DrawColor(new SkiaSharp.SKColor(0, 0, 0, 0x99));
						int save = canvas.SKCanvas.Save();
						canvas.SKCanvas.Translate(root.Left, root.Top);
						root.Draw(canvas);
						canvas.SKCanvas.RestoreToCount(save);
					}
				}
				return bmp;
			});
		}
	}
}

namespace Android.Content
{
	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}
}
