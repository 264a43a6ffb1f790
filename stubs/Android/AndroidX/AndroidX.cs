// Stand-in for the AndroidX libraries the app calls besides RecyclerView: AppCompat (activity,
// toolbar), Core (ActivityCompat, ContextCompat, FileProvider, NotificationCompat), Fragment,
// ViewPager and SwipeRefreshLayout's CircularProgressDrawable; plus the legacy Android.Support.V4
// ContextCompat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Path = System.IO.Path;
using AndroidX.Fragment.App;

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
		public static ColorStateList GetColorStateList(Context context, int id) => context.Resources.GetColorStateList(id);
		public static Color GetColor(Context context, int id) => context.Resources.GetColor(id);
		public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
	}

	/// <summary>content://&lt;authority&gt;/files/&lt;path relative to the device folder&gt; URIs for app files.</summary>
	public class FileProvider : Java.Lang.Object
	{
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
		{
			var full = Path.GetFullPath(file.Path);
			var root = DeviceStorage.Root;
			if (!full.StartsWith(root + Path.DirectorySeparatorChar)) throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + full);
			var rel = full.Substring(root.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
			return Android.Net.Uri.Parse("content://" + authority + "/files/" + string.Join("/", rel.Split('/').Select(Uri.EscapeDataString)));
		}

		/// <summary>The file a FileProvider URI stands for (null for other URIs).</summary>
		public static string PathOf(Android.Net.Uri uri)
		{
			var segs = uri.PathSegments;
			if (segs.Count < 2 || segs[0] != "files") return null;
			return Path.Combine(new[] { DeviceStorage.Root }.Concat(segs.Skip(1)).ToArray());
		}
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static ColorStateList GetColorStateList(Context context, int id) => context.Resources.GetColorStateList(id);
		public static Color GetColor(Context context, int id) => context.Resources.GetColor(id);
	}
}

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
		/// <summary>
		/// Always answers false, unlike AndroidX, which asks the system whether the user already
		/// denied the permission and a rationale should be shown.
		/// </summary>
		public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
	}

	public static class NotificationCompat
	{
		public const int PriorityDefault = 0, PriorityHigh = 1;

		public abstract class Style : Java.Lang.Object { }

		public class BigTextStyle : Style
		{
			internal string Text;
			public BigTextStyle BigText(string text) { Text = text; return this; }
		}

		public class Builder : Java.Lang.Object
		{
			readonly Notification _n = new Notification();
			public Builder(Context context, string channelId) { _n.ChannelId = channelId; }
			public Builder SetContentTitle(string title) { _n.Title = title; return this; }
			public Builder SetContentText(string text) { _n.Text = text; return this; }
			public Builder SetSmallIcon(int icon) { _n.SmallIcon = icon; return this; }
			public Builder SetLargeIcon(Bitmap icon) { _n.LargeIcon = icon; return this; }
			public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
			/// <summary>
			/// Ignores its argument, unlike AndroidX, which records whether the timestamp is shown;
			/// SetPriority below likewise drops the priority.
			/// </summary>
			public Builder SetShowWhen(bool show) => this;
			public Builder SetPriority(int pri) => this;
			public Builder SetStyle(Style style) { if (style is BigTextStyle b) _n.BigText = b.Text; return this; }
			public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
			/// <summary>
			/// Hands back the same Notification each call, so later setter calls change an already
			/// built notification, where AndroidX builds a new one each time.
			/// </summary>
			public Notification Build() => _n;
		}
	}

	public class NotificationManagerCompat : Java.Lang.Object
	{
		public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();
		public void Notify(int id, Notification notification) => NotificationManager.Instance.Notify(id, notification);
	}
}

namespace AndroidX.Fragment.App
{
	/// <summary>A piece of UI with its own view, created by OnCreateView.</summary>
	public class Fragment : Java.Lang.Object
	{
		public Fragment() { }
		protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public FragmentActivity Activity { get; internal set; }
		public Context Context => (Context)Activity ?? Android.App.Application.Context;
		public View View { get; private set; }
		public Bundle Arguments { get; set; }
		public string Tag { get; internal set; }
		public bool IsAdded => View != null;
		public bool UserVisibleHint { get; set; } = true;
		public Resources Resources => Context.Resources;
		public Context RequireContext() => Context;
		public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException("Fragment not attached to an activity.");
		/// <summary>
		/// Gives a new, empty manager on every read, bound to the activity, whereas AndroidX keeps
		/// one child manager per fragment.
		/// </summary>
		public FragmentManager ChildFragmentManager => new FragmentManager(Activity);

		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }

		/// <summary>
		/// Runs OnCreate every time a view is made, not once per fragment as in AndroidX, passes
		/// null for every saved state, and never calls OnStart.
		/// </summary>
		internal View CreateView(ViewGroup container)
		{
			if (View != null) return View;
			OnCreate(null);
			View = OnCreateView(LayoutInflater.From(Context), container, null);
			if (View != null) OnViewCreated(View, null);
			OnResume();
			return View;
		}

		/// <summary>
		/// Stops at OnDestroyView; nothing here ever calls OnStop or OnDestroy, which AndroidX
		/// calls when a fragment is removed.
		/// </summary>
		internal void DestroyView()
		{
			if (View == null) return;
			OnPause();
			OnDestroyView();
			View = null;
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity _activity;
		readonly List<Fragment> _fragments = new List<Fragment>();
		internal FragmentManager(FragmentActivity activity) { _activity = activity; }

		public IList<Fragment> Fragments => _fragments.ToList();
		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
		public Fragment FindFragmentByTag(string tag) => _fragments.FirstOrDefault(f => f.Tag == tag);
		public Fragment FindFragmentById(int id) => _fragments.FirstOrDefault(f => (f.View?.Parent as View)?.Id == id);
		/// <summary>
		/// Runs nothing and returns true; a committed transaction still waits for its UiThread
		/// post, unlike AndroidX, which runs pending transactions here.
		/// </summary>
		public bool ExecutePendingTransactions() => true;

		internal void Attach(Fragment f, string tag)
		{
			f.Activity = _activity;
			f.Tag = tag ?? f.Tag;
			if (!_fragments.Contains(f)) _fragments.Add(f);
		}

		internal void Detach(Fragment f)
		{
			(f.View?.Parent as ViewGroup)?.RemoveView(f.View);
			f.DestroyView();
			_fragments.Remove(f);
		}

		internal void Show(int containerId, Fragment f, string tag, bool replace)
		{
			var container = _activity.FindViewById<ViewGroup>(containerId) ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x"));
			if (replace) foreach (var old in _fragments.Where(x => x.View?.Parent == container).ToList()) Detach(old);
			Attach(f, tag);
			var v = f.CreateView(container);
			if (v != null && v.Parent == null) container.AddView(v);
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager _manager;
		readonly List<Action> _ops = new List<Action>();
		internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { _ops.Add(() => _manager.Show(containerViewId, fragment, tag, false)); return this; }
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { _ops.Add(() => _manager.Show(containerViewId, fragment, tag, true)); return this; }
		public FragmentTransaction Remove(Fragment fragment) { _ops.Add(() => _manager.Detach(fragment)); return this; }
		/// <summary>
		/// The back stack is not kept, so Back never undoes a transaction as it does in AndroidX;
		/// animations are ignored the same way.
		/// </summary>
		public FragmentTransaction AddToBackStack(string name) => this;
		public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
		/// <summary>
		/// Always returns 0, where AndroidX returns a back-stack entry id, or a negative number
		/// when AddToBackStack was not called.
		/// </summary>
		public int Commit() { UiThread.Post(CommitNow); return 0; }
		public int CommitAllowingStateLoss() => Commit();
		public void CommitNow() { foreach (var op in _ops) op(); _ops.Clear(); }
	}

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager _fm;
		public FragmentActivity() { }
		protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public FragmentManager SupportFragmentManager => _fm ?? (_fm = new FragmentManager(this));
	}

	/// <summary>Pages are the fragments GetItem returns; their views live in the pager.</summary>
	public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
	{
		public const int BehaviorSetUserVisibleHint = 0, BehaviorResumeOnlyCurrentFragment = 1;
		readonly FragmentManager _fm;
		protected FragmentPagerAdapter(FragmentManager fm) : this(fm, BehaviorSetUserVisibleHint) { }
		/// <summary>
		/// The behavior is ignored, so pages get no lifecycle limit and UserVisibleHint is never
		/// set, unlike AndroidX.
		/// </summary>
		protected FragmentPagerAdapter(FragmentManager fm, int behavior) { _fm = fm; }

		public abstract Fragment GetItem(int position);

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var f = GetItem(position);
			_fm.Attach(f, "android:switcher:" + container.Id + ":" + position);
			var v = f.CreateView(container);
			if (v != null && v.Parent == null) container.AddView(v);
			return f;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			if (@object is Fragment f) _fm.Detach(f);
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
	}

	/// <summary>
	/// Adds nothing to its base: pages are destroyed with no saved state kept.
	/// </summary>
	public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
	{
		protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
		protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) : base(fm, behavior) { }
	}
}

namespace AndroidX.AppCompat.App
{
	public class ActionBar : Java.Lang.Object
	{
		internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { Toolbar = toolbar; }
		public AndroidX.AppCompat.Widget.Toolbar Toolbar { get; }
		public string Title { get => Toolbar?.Title; set { if (Toolbar != null) Toolbar.Title = value; } }
		public bool IsShowing => Toolbar?.Visibility == ViewStates.Visible;
		/// <summary>
		/// Only records the flag; no up arrow is drawn. The show-home, home-button and indicator
		/// setters do nothing.
		/// </summary>
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;
		public void SetDisplayShowHomeEnabled(bool showHome) { }
		public void SetDisplayShowTitleEnabled(bool showTitle) { if (Toolbar != null) Toolbar.TitleVisible = showTitle; }
		public void SetHomeButtonEnabled(bool enabled) { }
		public void SetHomeAsUpIndicator(int resId) { }
		public bool DisplayHomeAsUp { get; private set; }
		public void Hide() { if (Toolbar != null) Toolbar.Visibility = ViewStates.Gone; }
		public void Show() { if (Toolbar != null) Toolbar.Visibility = ViewStates.Visible; }
	}

	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
		public AppCompatActivity() { }
		protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public ActionBar SupportActionBar { get; private set; }
		public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
		{
			SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
			if (toolbar != null && Title != null) toolbar.Title = Title;
		}
		public virtual bool OnSupportNavigateUp() { OnBackPressed(); return true; }
	}
}

namespace AndroidX.AppCompat.Widget
{
	public class Toolbar : Android.Widget.Toolbar
	{
		public Toolbar(Context context) : base(context) { }
		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		internal bool TitleVisible { set => GetChildAt(0).Visibility = value ? ViewStates.Visible : ViewStates.Gone; }
	}

	public class AppCompatImageView : Android.Widget.ImageView
	{
		public AppCompatImageView(Context context) : base(context) { }
		public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class AppCompatTextView : Android.Widget.TextView
	{
		public AppCompatTextView(Context context) : base(context) { }
		public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}

namespace AndroidX.AppCompat.Graphics.Drawable { internal static class NamespaceMarker { } }

namespace AndroidX.ViewPager.Widget
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		internal event Action Changed;
		public const int PositionUnchanged = -1, PositionNone = -2;
		public abstract int Count { get; }
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");
		public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
		public virtual string GetPageTitle(int position) => null;
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => GetPageTitle(position) is string t ? new Java.Lang.String(t) : null;
		public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
		public virtual void StartUpdate(ViewGroup container) { }
		public virtual void FinishUpdate(ViewGroup container) { }
		public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
		public virtual float GetPageWidth(int position) => 1f;
		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
	}

	/// <summary>Pages side by side, each the pager's size; the current one is shown. Every page is
	/// instantiated when the adapter is set. A horizontal drag of a quarter width turns the page.</summary>
	public class ViewPager : ViewGroup
	{
		PagerAdapter _adapter;
		int _current;
		readonly List<(int position, Java.Lang.Object item)> _items = new List<(int, Java.Lang.Object)>();

		public ViewPager(Context context) : this(context, null) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrollStateChanged(int state);
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected(int position);
		}

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }
			public int Position { get; }
		}

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
		public void AddOnPageChangeListener(IOnPageChangeListener l) => _listeners.Add(l);
		public void RemoveOnPageChangeListener(IOnPageChangeListener l) => _listeners.Remove(l);
		public int OffscreenPageLimit { get; set; } = 1;

		public PagerAdapter Adapter
		{
			get => _adapter;
			set
			{
				if (_adapter != null)
				{
					_adapter.Changed -= Populate;
					foreach (var (pos, item) in _items) _adapter.DestroyItem(this, pos, item);
					_items.Clear();
					RemoveAllViews();
				}
				_adapter = value;
				_current = 0;
				if (_adapter != null) { _adapter.Changed += Populate; Populate(); }
			}
		}

		/// <summary>
		/// Instantiates every page at once, ignoring OffscreenPageLimit, where AndroidX keeps only
		/// that many pages on each side of the current one.
		/// </summary>
		void Populate()
		{
			_adapter.StartUpdate(this);
			foreach (var (pos, item) in _items.ToList())
			{
				if (pos < _adapter.Count && _adapter.GetItemPosition(item) != PagerAdapter.PositionNone) continue;
				_adapter.DestroyItem(this, pos, item);
				_items.Remove((pos, item));
			}
			for (int i = 0; i < _adapter.Count; i++)
				if (!_items.Any(x => x.position == i)) _items.Add((i, _adapter.InstantiateItem(this, i)));
			_adapter.FinishUpdate(this);
			if (_current >= _adapter.Count) _current = Math.Max(0, _adapter.Count - 1);
			var primary = _items.FirstOrDefault(x => x.position == _current);
			if (primary.item != null) _adapter.SetPrimaryItem(this, _current, primary.item);
			RequestLayout();
		}

		public int CurrentItem { get => _current; set => SetCurrentItem(value, false); }

		/// <summary>
		/// smoothScroll is ignored and the page jumps at once; OnPageScrolled and
		/// OnPageScrollStateChanged are never called, unlike AndroidX.
		/// </summary>
		public virtual void SetCurrentItem(int item, bool smoothScroll)
		{
			if (_adapter == null || _adapter.Count == 0) { _current = 0; return; }
			item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
			if (item == _current) return;
			_current = item;
			var primary = _items.FirstOrDefault(x => x.position == _current);
			if (primary.item != null) _adapter.SetPrimaryItem(this, _current, primary.item);
			RequestLayout();
			foreach (var l in _listeners.ToList()) l.OnPageSelected(item);
			PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}

		int PositionOf(View child)
		{
			foreach (var (pos, item) in _items) if (_adapter.IsViewFromObject(child, item)) return pos;
			return -1;
		}

		/// <summary>The view of the page shown now.</summary>
		public View CurrentPageView => Children.FirstOrDefault(c => PositionOf(c) == _current);

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension(GetDefaultSize(0, widthMeasureSpec), GetDefaultSize(0, heightMeasureSpec));
			int w = MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasuredWidth - PaddingLeft - PaddingRight), MeasureSpecMode.Exactly);
			int h = MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasuredHeight - PaddingTop - PaddingBottom), MeasureSpecMode.Exactly);
			foreach (var c in Children) c.Measure(w, h);
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			int width = r - l - PaddingLeft - PaddingRight;
			foreach (var c in Children)
			{
				int pos = PositionOf(c);
				int x = PaddingLeft + (pos - _current) * width;
				c.Layout(x, PaddingTop, x + c.MeasuredWidth, PaddingTop + c.MeasuredHeight);
			}
		}

		float _downX;
		bool _dragging;

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (ev.ActionMasked == MotionEventActions.Down) { _downX = ev.GetX(); _dragging = false; }
			else if (ev.ActionMasked == MotionEventActions.Move && Math.Abs(ev.GetX() - _downX) > 16 * Resources.DisplayMetrics.Density) _dragging = true;
			return _dragging;
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (e.ActionMasked == MotionEventActions.Up && _adapter != null)
			{
				float dx = e.GetX() - _downX;
				if (dx < -Width / 4f) SetCurrentItem(_current + 1, true);
				else if (dx > Width / 4f) SetCurrentItem(_current - 1, true);
				_dragging = false;
			}
			return true;
		}
	}
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
	/// <summary>The material spinner: a ring arc drawn in its bounds (static: no screen clock).</summary>
	public class CircularProgressDrawable : Drawable
	{
		readonly float _density;
		public CircularProgressDrawable(Context context) { _density = context.Resources.DisplayMetrics.Density; }
		internal Android.Widget.ImageView Owner;
		public float StrokeWidth { get; set; } = 2.5f;
		public float CenterRadius { get; set; } = 7.5f;
		public bool IsRunning { get; private set; }
		/// <summary>
		/// Only sets the flag and redraws; the arc never spins or changes length as the AndroidX
		/// spinner does.
		/// </summary>
		public void Start() { IsRunning = true; Owner?.Invalidate(); }
		public void Stop() { IsRunning = false; Owner?.Invalidate(); }
		/// <summary>
		/// Uses only the first color, where AndroidX cycles through all given colors.
		/// </summary>
		public void SetColorSchemeColors(params int[] colors) { if (colors.Length > 0) Color = new Color(colors[0]); }
		public Color Color { get; set; } = new Color(unchecked((int)0xFF2196F3));
		public override int IntrinsicWidth => (int)((CenterRadius + StrokeWidth) * 2);
		public override int IntrinsicHeight => (int)((CenterRadius + StrokeWidth) * 2);

		public override void Draw(Canvas canvas)
		{
			using (var p = new SkiaSharp.SKPaint { IsAntialias = true, Style = SkiaSharp.SKPaintStyle.Stroke, StrokeWidth = StrokeWidth, Color = new SkiaSharp.SKColor((uint)Color.ToArgb()) })
			{
				var r = SkiaSharp.SKRect.Create(Bounds.CenterX() - CenterRadius, Bounds.CenterY() - CenterRadius, CenterRadius * 2, CenterRadius * 2);
				using (var path = new SkiaSharp.SKPath())
				{
					path.AddArc(r, -90, 270);
					canvas.SKCanvas.DrawPath(path, p);
				}
			}
		}
	}
}
