// Stand-in for Android.Views.Window, WindowManagerLayoutParams, GravityFlags, SoftInput,
// ViewPropertyAnimator, menus and PixelCopy (Mono.Android).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;

namespace Android.Views
{
	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, FillHorizontal = 7, ClipHorizontal = 8,
		CenterVertical = 16, Top = 48, Bottom = 80, FillVertical = 112, ClipVertical = 128,
		Center = 17, Fill = 119, Start = 8388611, End = 8388613,
		HorizontalGravityMask = 7, VerticalGravityMask = 112, RelativeLayoutDirection = 8388608,
	}

	[Flags]
	public enum SoftInput
	{
		StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5,
		AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48,
	}

	[Flags]
	public enum WindowManagerFlags { Fullscreen = 1024, KeepScreenOn = 128, DimBehind = 2, LayoutNoLimits = 512, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = int.MinValue }

	public static class Gravity
	{
		/// <summary>Places an object of size w x h in the container (Android's Gravity.apply without RTL).</summary>
		public static void Apply(GravityFlags gravity, int w, int h, Rect container, int xAdj, int yAdj, Rect outRect)
		{
			int l, t;
			var hg = gravity & GravityFlags.HorizontalGravityMask;
			var vg = gravity & GravityFlags.VerticalGravityMask;
			if ((gravity & GravityFlags.Start) == GravityFlags.Start && hg == GravityFlags.Left) hg = GravityFlags.Left;
			// Android's Gravity.apply stretches the object across the whole container for fill
			// gravity and for no horizontal or vertical gravity; this stub centers it for fill and
			// places it at the left or top edge with no gravity.
			if (hg == GravityFlags.CenterHorizontal || hg == GravityFlags.FillHorizontal) l = container.Left + (container.Width() - w) / 2 + xAdj;
			else if (hg == GravityFlags.Right) l = container.Right - w - xAdj;
			else l = container.Left + xAdj;
			if (vg == GravityFlags.CenterVertical || vg == GravityFlags.FillVertical) t = container.Top + (container.Height() - h) / 2 + yAdj;
			else if (vg == GravityFlags.Bottom) t = container.Bottom - h - yAdj;
			else t = container.Top + yAdj;
			outRect.Set(l, t, l + w, t + h);
		}
	}

	public enum WindowFeatures { OptionsPanel = 0, NoTitle = 1, Progress = 2, ContextMenu = 6, ActionBar = 8, ActionBarOverlay = 9 }

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
		public WindowManagerLayoutParams(int w, int h) : base(w, h) { }
		public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
		public int X { get; set; }
		public int Y { get; set; }
		public int WindowAnimations { get; set; }
		public WindowManagerFlags Flags { get; set; }
		/// <summary>
		/// Android's WindowManager.LayoutParams starts dimAmount at 1.0; this stub starts at 0.6.
		/// </summary>
		public float DimAmount { get; set; } = 0.6f;
		public float Alpha { get; set; } = 1;
		public SoftInput SoftInputMode { get; set; }
	}

	/// <summary>The window of an activity or dialog: its decor view (root of the tree) and attributes.</summary>
	public class Window : Java.Lang.Object
	{
		WindowManagerLayoutParams _attributes;
		public Window(Context context, WindowManagerLayoutParams attributes)
		{
			Context = context;
			_attributes = attributes;
			DecorView = new Android.Widget.FrameLayout(context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
		}

		public Context Context { get; }
		public View DecorView { get; }
		public WindowManagerLayoutParams Attributes { get => _attributes; set { _attributes = value; DecorView.RequestLayout(); } }
		public View CurrentFocus => DecorView.FindFocus();

		public void SetSoftInputMode(SoftInput mode) => _attributes.SoftInputMode = mode;
		public void AddFlags(WindowManagerFlags flags) => _attributes.Flags |= flags;
		public void ClearFlags(WindowManagerFlags flags) => _attributes.Flags &= ~flags;
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => _attributes.Flags = (_attributes.Flags & ~mask) | (flags & mask);
		public void SetLayout(int width, int height) { _attributes.Width = width; _attributes.Height = height; DecorView.RequestLayout(); }
		public void SetGravity(GravityFlags gravity) { _attributes.Gravity = gravity; DecorView.RequestLayout(); }
		public void SetBackgroundDrawable(Drawable drawable) => DecorView.Background = drawable;
		public void SetBackgroundDrawableResource(int resId) => DecorView.SetBackgroundResource(resId);
		public void SetStatusBarColor(Color color) => StatusBarColor = color;
		public Color StatusBarColor { get; set; }
		public void SetDimAmount(float amount) => _attributes.DimAmount = amount;
		public View FindViewById(int id) => DecorView.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => DecorView.FindViewById<T>(id);

		/// <summary>The content parent: the decor view's single child holds what SetContentView gave.</summary>
		public void SetContentView(View view)
		{
			var decor = (ViewGroup)DecorView;
			decor.RemoveAllViews();
			if (view.LayoutParameters == null) view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			decor.AddView(view);
		}

		public bool SuperDispatchTouchEvent(MotionEvent ev) => DecorView.DispatchTouchEvent(ev);
	}

	/// <summary>Property animations: the target values are applied on the next loop turn (animations
	/// complete at once on this device), then the end action runs.</summary>
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View _view;
		readonly List<Action<View>> _setters = new List<Action<View>>();
		Action _endAction;
		bool _started, _cancelled;

		internal ViewPropertyAnimator(View view)
		{
			_view = view;
			UiThread.Post(Start);
		}

		ViewPropertyAnimator Add(Action<View> set) { _setters.Add(set); return this; }
		public ViewPropertyAnimator TranslationX(float value) => Add(v => v.TranslationX = value);
		public ViewPropertyAnimator TranslationY(float value) => Add(v => v.TranslationY = value);
		public ViewPropertyAnimator TranslationXBy(float value) => Add(v => v.TranslationX += value);
		public ViewPropertyAnimator TranslationYBy(float value) => Add(v => v.TranslationY += value);
		public ViewPropertyAnimator X(float value) => Add(v => v.SetX(value));
		public ViewPropertyAnimator Y(float value) => Add(v => v.SetY(value));
		public ViewPropertyAnimator ScaleX(float value) => Add(v => v.ScaleX = value);
		public ViewPropertyAnimator ScaleY(float value) => Add(v => v.ScaleY = value);
		public ViewPropertyAnimator Rotation(float value) => Add(v => v.Rotation = value);
		public ViewPropertyAnimator RotationBy(float value) => Add(v => v.Rotation += value);
		public ViewPropertyAnimator Alpha(float value) => Add(v => v.Alpha = value);
		public ViewPropertyAnimator SetDuration(long duration) => this;
		public ViewPropertyAnimator SetStartDelay(long startDelay) => this;
		public ViewPropertyAnimator SetInterpolator(Java.Lang.Object interpolator) => this;
		public ViewPropertyAnimator WithEndAction(Action action) { _endAction = action; return this; }
		public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable) { _endAction = runnable.Run; return this; }
		/// <summary>
		/// The start action runs as one of the setters, at its place among them, not before all
		/// property changes as in Android.
		/// </summary>
		public ViewPropertyAnimator WithStartAction(Action action) => Add(v => action());
		public void Cancel() => _cancelled = true;

		public void Start()
		{
			if (_started || _cancelled) return;
			_started = true;
			foreach (var s in _setters) s(_view);
			_endAction?.Invoke();
		}
	}

	public interface IMenuItem : Android.Runtime.IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		bool IsVisible { get; }
		IMenuItem SetVisible(bool visible);
	}

	public interface IMenu : Android.Runtime.IJavaObject
	{
		int Size();
		IMenuItem GetItem(int index);
		IMenuItem FindItem(int id);
		IMenuItem Add(int groupId, int itemId, int order, string title);
	}

	/// <summary>An options menu: the items read from the app's menu XML.</summary>
	public class Menu : Java.Lang.Object, IMenu
	{
		readonly List<IMenuItem> _items = new List<IMenuItem>();
		public int Size() => _items.Count;
		public IMenuItem GetItem(int index) => _items[index];
		public IMenuItem FindItem(int id) => _items.Find(i => i.ItemId == id);
		/// <summary>
		/// The group id and order are ignored, so items keep insertion order, whereas Android sorts
		/// menu items by their order.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new Item(itemId, title); _items.Add(i); return i; }
		public IReadOnlyList<IMenuItem> Items => _items;

		sealed class Item : Java.Lang.Object, IMenuItem
		{
			public Item(int id, string title) { ItemId = id; TitleFormatted = title; }
			public int ItemId { get; }
			public string TitleFormatted { get; }
			public bool IsVisible { get; private set; } = true;
			public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		}
	}

	public class MenuInflater : Java.Lang.Object
	{
		readonly Context _context;
		public MenuInflater(Context context) { _context = context; }

		public void Inflate(int menuRes, IMenu menu)
		{
			var file = Android.Content.Res.Resources.App.FileOf("menu", menuRes);
			var ns = System.Xml.Linq.XNamespace.Get(Android.Content.Res.Resources.AndroidNs);
			// All item elements at any depth land in this one menu, so submenu items are
			// flattened, and only id and title are read; attributes such as visibility or icon are
			// ignored.
			foreach (var item in System.Xml.Linq.XDocument.Load(file).Root.Descendants("item"))
			{
				var id = Android.Content.Res.Resources.IdOfReference((string)item.Attribute(ns + "id"));
				var title = (string)item.Attribute(ns + "title");
				menu.Add(0, id, 0, Android.Content.Res.Resources.ResolveValue(title) ?? title);
			}
		}
	}

	public enum PixelCopyResult { Success = 0, ErrorUnknown = 1, ErrorTimeout = 2, ErrorSourceNoData = 3, ErrorSourceInvalid = 4, ErrorDestinationInvalid = 5 }

	/// <summary>PixelCopy needs a hardware surface: on this device (API level below 26) it is unavailable.</summary>
	public static class PixelCopy
	{
		public interface IOnPixelCopyFinishedListener : Android.Runtime.IJavaObject
		{
			void OnPixelCopyFinished(int copyResult);
		}

		public static void Request(Window source, Rect srcRect, Bitmap dest, IOnPixelCopyFinishedListener listener, Handler listenerThread) =>
			listenerThread.Post(() => listener.OnPixelCopyFinished((int)PixelCopyResult.ErrorSourceInvalid));
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }
	public enum Keycode { Unknown = 0, Back = 4, Enter = 66, Del = 67, Menu = 82 }
}
