// Stand-in for Android.Widget's adapters, Spinner, Toast and PopupWindow (Mono.Android).
// Toasts and popups are shown through Android.Host.Screen so the device can list them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event Action Changed;
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
		public virtual bool IsEmpty => Count == 0;
	}

	/// <summary>Shows each item's ToString() in a TextView of the given layout (or its text view id).</summary>
	public class ArrayAdapter : BaseAdapter
	{
		readonly int _resource, _textViewId;
		protected readonly List<object> ItemsList;

		public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<object>()) { }
		public ArrayAdapter(Context context, int resource, System.Collections.IList objects) : this(context, resource, 0, objects) { }
		public ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IList objects)
		{
			Context = context;
			_resource = resource;
			_textViewId = textViewResourceId;
			ItemsList = objects.Cast<object>().ToList();
		}

		public Context Context { get; }
		public override int Count => ItemsList.Count;
		public override Java.Lang.Object GetItem(int position) => ItemsList[position] as Java.Lang.Object;
		public object GetItemObject(int position) => ItemsList[position];
		public override long GetItemId(int position) => position;
		public int DropDownViewResource { get; private set; }
		public void SetDropDownViewResource(int resource) => DropDownViewResource = resource;
		public void Add(object item) { ItemsList.Add(item); NotifyDataSetChanged(); }
		public void Clear() { ItemsList.Clear(); NotifyDataSetChanged(); }

		public override View GetView(int position, View convertView, ViewGroup parent) => Bind(position, convertView, parent, _resource);
		public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Bind(position, convertView, parent, DropDownViewResource != 0 ? DropDownViewResource : _resource);

		View Bind(int position, View convertView, ViewGroup parent, int resource)
		{
			var view = convertView ?? LayoutInflater.From(Context).Inflate(resource, parent, false);
			var text = _textViewId != 0 ? view.FindViewById<TextView>(_textViewId) : view as TextView;
			if (text == null) throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
			text.Text = ItemsList[position]?.ToString() ?? "";
			return view;
		}
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		protected ArrayAdapter() : base(Android.App.Application.Context, 0) { }
		public ArrayAdapter(Context context, int resource) : base(context, resource) { }
		public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, objects.ToList()) { }
		public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, 0, objects.ToList()) { }
		public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects.ToList()) { }
		public new T GetItem(int position) => (T)ItemsList[position];
		public void Add(T item) => base.Add(item);
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class NothingSelectedEventArgs : EventArgs { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public abstract T Adapter { get; set; }
	}

	/// <summary>Shows the selected item's view; SetSelection (the device's 'item' on a spinner) raises ItemSelected.</summary>
	public class Spinner : AdapterView<ISpinnerAdapter>
	{
		ISpinnerAdapter _adapter;
		int _selected = -1;
		int _reported = -1;
		bool _checkPosted;

		public Spinner(Context context) : this(context, null) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<NothingSelectedEventArgs> NothingSelected;

		public override ISpinnerAdapter Adapter
		{
			get => _adapter;
			set
			{
				if (_adapter is BaseAdapter oldBase) oldBase.Changed -= Refresh;
				_adapter = value;
				if (_adapter is BaseAdapter b) b.Changed += Refresh;
				_selected = _adapter != null && _adapter.Count > 0 ? 0 : -1;
				_reported = -1;
				Refresh();
			}
		}

		public int SelectedItemPosition => _selected;
		public int Count => _adapter?.Count ?? 0;
		public Java.Lang.Object SelectedItem => _selected >= 0 ? _adapter.GetItem(_selected) : null;
		public View SelectedView => GetChildAt(0);
		/// <summary>
		/// The animate flag is ignored here; the selection changes the same way as with the
		/// one-argument overload.
		/// </summary>
		public void SetSelection(int position, bool animate) => SetSelection(position);

		public void SetSelection(int position)
		{
			if (_adapter == null || position < 0 || position >= _adapter.Count) return;
			_selected = position;
			Refresh();
		}

		/// <summary>The items as the drop-down would show them (for the device's screen listing).</summary>
		public IEnumerable<View> DropDownViews() => Enumerable.Range(0, Count).Select(i => _adapter.GetDropDownView(i, null, this));

		void Refresh()
		{
			RemoveAllViews();
			if (_adapter == null || _adapter.Count == 0) { _selected = -1; return; }
			if (_selected >= _adapter.Count) _selected = _adapter.Count - 1;
			var v = _adapter.GetView(_selected, null, this);
			AddView(v, new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
			if (_reported != _selected && !_checkPosted)
			{
				// as Android, the selection is reported once, after the current work (the latest position)
				_checkPosted = true;
				UiThread.Post(() =>
				{
					_checkPosted = false;
					if (_adapter == null || _selected < 0 || _selected == _reported) return;
					_reported = _selected;
					ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), _selected, _adapter.GetItemId(_selected)));
				});
			}
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly string _text;
		Toast(string text, ToastLength duration) { _text = text; Duration = duration; }

		public ToastLength Duration { get; set; }
		public string Text => _text;
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast((context ?? Android.App.Application.Context).Resources.GetString(resId), duration);
		/// <summary>
		/// SetGravity ignores all its arguments, so the toast has no placement here, unlike
		/// Android, where it sets where the toast appears on screen.
		/// </summary>
		public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }

		/// <summary>Puts the text on the device's toast list.</summary>
		public void Show()
		{
			lock (Screen.Toasts) Screen.Toasts.Add(_text);
			Logcat.Write('I', "Toast", _text);
		}

		public void Cancel() { lock (Screen.Toasts) Screen.Toasts.Remove(_text); }
	}

	/// <summary>A floating window over the activity, listed in Android.Host.Screen.Windows while showing.</summary>
	public class PopupWindow : Java.Lang.Object, IWindowHost
	{
		readonly FrameLayout _root;
		View _content;
		GravityFlags _gravity;
		int _x, _y;
		View _anchor;

		/// <summary>
		/// These constructors default width and height to wrap_content, unlike Android, where a
		/// popup made without a size starts at 0 by 0 until its size is set.
		/// </summary>
		public PopupWindow() : this((View)null, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { }
		/// <summary>
		/// The context argument is ignored here; the root frame takes the content view's context,
		/// or the application context when there is no content view.
		/// </summary>
		public PopupWindow(Context context) : this() { }
		public PopupWindow(View contentView) : this(contentView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { }
		public PopupWindow(View contentView, int width, int height) : this(contentView, width, height, false) { }
		public PopupWindow(View contentView, int width, int height, bool focusable)
		{
			_root = new FrameLayout(contentView?.Context ?? Android.App.Application.Context);
			ContentView = contentView;
			Width = width;
			Height = height;
			Focusable = focusable;
		}

		public View ContentView
		{
			get => _content;
			set
			{
				if (_content == value) return;
				if (_content != null) _root.RemoveView(_content);
				_content = value;
				if (value != null)
				{
					(value.Parent as ViewGroup)?.RemoveView(value);
					_root.AddView(value, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
				}
			}
		}

		public int Width { get; set; }
		public int Height { get; set; }
		public int AnimationStyle { get; set; }
		public bool Focusable { get; set; }
		public bool OutsideTouchable { get; set; }
		public bool Touchable { get; set; } = true;
		public bool IsShowing => Screen.IsShowing(this);
		public event EventHandler DismissEvent;

		public void SetBackgroundDrawable(Drawable background) => _root.Background = background;

		public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
		{
			_gravity = gravity == GravityFlags.NoGravity ? GravityFlags.Top | GravityFlags.Left : gravity;
			_x = x; _y = y; _anchor = null;
			Screen.Show(this, _root, "popup");
		}

		public void ShowAsDropDown(View anchor) => ShowAsDropDown(anchor, 0, 0);

		public void ShowAsDropDown(View anchor, int xoff, int yoff)
		{
			_anchor = anchor; _x = xoff; _y = yoff;
			Screen.Show(this, _root, "popup");
		}

		public void Update() => _root.RequestLayout();
		public void Update(int width, int height) { Width = width; Height = height; _root.RequestLayout(); }

		public void Dismiss()
		{
			if (!IsShowing) return;
			Screen.Dismiss(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		static int Spec(int size, int screen) => size >= 0 ? View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly)
			: size == ViewGroup.LayoutParams.MatchParent ? View.MeasureSpec.MakeMeasureSpec(screen, MeasureSpecMode.Exactly)
			: View.MeasureSpec.MakeMeasureSpec(screen, MeasureSpecMode.AtMost);

		(int widthSpec, int heightSpec) IWindowHost.MeasureSpecs() => (Spec(Width, Screen.WidthPixels), Spec(Height, Screen.HeightPixels));

		(int x, int y) IWindowHost.Position(int w, int h)
		{
			if (_anchor != null)
			{
				var loc = new int[2];
				_anchor.GetLocationInWindow(loc);
				return (loc[0] + _x, loc[1] + _anchor.Height + _y);
			}
			var r = new Rect();
			Gravity.Apply(_gravity, w, h, new Rect(0, 0, Screen.WidthPixels, Screen.HeightPixels), _x, _y, r);
			return (r.Left, r.Top);
		}
	}
}

namespace Android.Views
{
	/// <summary>What a window (activity, dialog, popup) tells the layout pass: its size rules and place.</summary>
	public interface IWindowHost
	{
		(int widthSpec, int heightSpec) MeasureSpecs();
		(int x, int y) Position(int measuredWidth, int measuredHeight);
	}
}
