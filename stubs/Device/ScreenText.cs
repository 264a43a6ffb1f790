// The device stand-in (no Android counterpart): the screen as text. The top activity's name, then each
// shown view (id name, kind, text, state, list counts) indented by depth, leaving out anonymous layout
// containers and views scrolled out of their parent; then dialogs and popups, the options menu, toasts,
// outside screens (camera, gallery, share chooser, store or browser), notifications, the pending
// permission request and the errors the app's code threw on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Phototastic.Device
{
	public sealed partial class DeviceSession
	{
		/// <summary>What the screen shows now (read on the UI thread).</summary>
		public string ScreenText()
		{
			var sb = new StringBuilder(UiThread.Send(() =>
			{
				var s = new StringBuilder();
				var top = ActivityStack.Top;
				var windows = WindowRoots.Visible().ToList();
				if (top == null) s.AppendLine("[home screen: the app is closed]");
				else if (!windows.Any(w => w.owner == top)) s.AppendLine($"[{top.GetType().Name}] (under an outside screen)");
				foreach (var (root, owner) in windows)
				{
					if (owner is Activity a)
					{
						s.AppendLine($"[{a.GetType().Name}]" + (string.IsNullOrEmpty(a.Title) ? "" : $" \"{a.Title}\""));
						var items = (a.OptionsMenu as Menu)?.Items.Where(i => i.IsVisible).ToList();
						if (items?.Count > 0) s.AppendLine("menu: " + string.Join(", ", items.Select(i => $"{Android.Content.Res.Resources.NameOf(i.ItemId)?.name ?? "-"} \"{i.TitleFormatted}\"")));
					}
					else s.AppendLine(owner is PopupWindow ? "popup:" : $"dialog {owner.GetType().Name}:");
					Describe(root, owner is Activity ? 0 : 1, s);
				}
				return s.ToString();
			}));
			foreach (var t in Screen.TakeToasts()) sb.AppendLine($"toast: \"{t}\"");
			List<ActivityStack.OutsideScreen> outside;
			lock (ActivityStack.Outside) outside = ActivityStack.Outside.ToList();
			foreach (var o in outside) sb.AppendLine("outside: " + DescribeOutside(o));
			lock (Screen.Notifications)
				foreach (var (id, n) in Screen.Notifications) sb.AppendLine($"notification #{id}: \"{n.Title}\" \"{n.BigText ?? n.Text}\"");
			lock (Permissions.Pending)
				foreach (var r in Permissions.Pending) sb.AppendLine($"permission request from {r.Activity.GetType().Name}: {string.Join(", ", r.Names.Select(n => n.Substring(n.LastIndexOf('.') + 1)))} (grant/deny)");
			while (UiThread.Errors.TryDequeue(out var e)) sb.AppendLine("FATAL EXCEPTION (main): " + FirstLines(e.ToString(), 6));
			return sb.ToString();
		}

		/// <summary>
		/// Keeps only the first n lines of an error's text, joined with an indented line break, so
		/// a FATAL EXCEPTION entry here shows the message and at most five lines of stack trace,
		/// unlike Android's logcat crash report, which prints the whole stack trace.
		/// </summary>
		static string FirstLines(string text, int n) => string.Join("\n    ", text.Split('\n').Take(n).Select(l => l.TrimEnd()));

		/// <summary>One line per shown view (anonymous layout containers left out; their children move up).</summary>
		static void Describe(View v, int depth, StringBuilder s, string prefix = "")
		{
			if (v.Visibility != ViewStates.Visible) return;
			bool anonymous = v.Id == View.NoId && (v.GetType() == typeof(View) || v is TextView t && !(v is EditText) && string.IsNullOrEmpty(t.Text)
				|| v is ViewGroup && !(v is RecyclerView) && !(v is AdapterView) && v.GetType().Assembly == typeof(View).Assembly);
			if (!anonymous || prefix.Length > 0)
			{
				s.Append(' ', depth * 2).Append(prefix).Append(IdName(v) ?? "-").Append(' ').Append(v.GetType().Name).Append(State(v)).AppendLine();
				depth++;
			}
			if (!(v is ViewGroup g)) return;
			var rv = v as RecyclerView;
			for (int i = 0; i < g.ChildCount; i++)
			{
				var c = g.GetChildAt(i);
				if (OnScreen(g, c)) Describe(c, depth, s, rv != null ? $"#{rv.GetChildAdapterPosition(c)} " : "");
			}
		}

		static string State(View v)
		{
			var s = new StringBuilder();
			if (v is TextView tv)
			{
				if (!string.IsNullOrEmpty(tv.Text)) s.Append($" \"{Escape(tv.Text)}\"");
				else if (v is EditText && !string.IsNullOrEmpty(tv.Hint)) s.Append($" hint=\"{Escape(tv.Hint)}\"");
			}
			else if (v is Toolbar tb && !string.IsNullOrEmpty(tb.Title)) s.Append($" \"{Escape(tb.Title)}\"");
			if (!(v is TextView) && !string.IsNullOrEmpty(v.ContentDescription)) s.Append($" desc=\"{Escape(v.ContentDescription)}\"");
			if (v is CompoundButton cb) s.Append(cb.Checked ? " checked" : " unchecked");
			if (v is SeekBar sb) s.Append($" value={sb.Progress}/{sb.Max}");
			if (v is RecyclerView rv) s.Append($" items={rv.GetAdapter()?.ItemCount ?? 0}");
			if (v is Spinner sp) s.Append($" selected={sp.SelectedItemPosition} items={sp.Count}");
			if (v.Selected || v.Activated) s.Append(" selected");
			if (!v.Enabled) s.Append(" disabled");
			if (v.IsFocused && v is EditText) s.Append(" focused");
			return s.ToString();
		}

		static string Escape(string text) => text.Replace("\r", "").Replace("\n", "\\n");

		static string DescribeOutside(ActivityStack.OutsideScreen o)
		{
			var i = o.Intent;
			var apps = string.Join(", ", ActivityStack.OutsideHandlersFor(i));
			string what;
			switch (i.Action)
			{
				case Android.Provider.MediaStore.ActionImageCapture: what = "camera, waiting for a photo (pick FILE, or back)"; break;
				case Intent.ActionPick:
				case Intent.ActionGetContent:
				case Intent.ActionOpenDocument: what = $"gallery ({i.Type ?? "any"}), waiting for a choice (pick FILE..., or back)"; break;
				case Intent.ActionChooser:
					var target = i.GetParcelableExtra(Intent.ExtraIntent) as Intent;
					what = $"chooser \"{i.GetStringExtra(Intent.ExtraTitle)}\" for {(target == null ? "nothing" : Content(target))}";
					apps = target == null ? apps : string.Join(", ", ActivityStack.OutsideHandlersFor(target));
					break;
				case Intent.ActionView: what = "view " + i.Data + (i.Package != null ? " in " + i.Package : ""); break;
				default: what = Content(i); break;
			}
			return what + (apps.Length > 0 ? " [apps: " + apps + "]" : "") + (o.Requester != null ? $" (for result {o.RequestCode} of {o.Requester.GetType().Name})" : "");
		}

		/// <summary>A send/view intent as the receiving app sees it: action, type, streamed files (as paths), text.</summary>
		static string Content(Intent i)
		{
			var parts = new List<string> { (i.Action ?? "").Replace("android.intent.action.", "") };
			if (i.Type != null) parts.Add(i.Type);
			var streams = new List<Android.Net.Uri>();
			if (i.GetParcelableExtra(Intent.ExtraStream) is Android.Net.Uri u) streams.Add(u);
			if (i.GetParcelableArrayListExtra(Intent.ExtraStream) is IList<Android.OS.IParcelable> list) streams.AddRange(list.OfType<Android.Net.Uri>());
			parts.AddRange(streams.Select(x => ContentResolver.PathOf(x) ?? x.ToString()));
			if (i.GetStringExtra(Intent.ExtraText) is string text) parts.Add($"\"{Escape(text)}\"");
			if (i.Data != null) parts.Add(i.Data.ToString());
			return string.Join(" ", parts);
		}
	}
}
