// Stand-in for Android.Views.View (Mono.Android): a node of the view tree with id, tag, visibility,
// enabled/clickable state, transforms, click/long-click/touch/layout-change events, a measure and
// layout pass driven by layout parameters, and Draw(Canvas) painting the background, the view's
// own OnDraw, then its children.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	/// <summary>
	/// Views form a tree through Parent and their ViewGroup's children; setters call RequestLayout
	/// or Invalidate, RequestLayout climbs the parents and, at an attached root, asks WindowRoots
	/// for a traversal, and Measure then Layout consume that request. Unlike Android, invalidation,
	/// drawing caches and layer types do nothing here.
	/// </summary>
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

	public enum DrawingCacheQuality { Auto = 0, Low = 524288, High = 1048576 }

	public enum LayerType { None = 0, Software = 1, Hardware = 2 }

	public interface IViewParent : IJavaObject
	{
		IViewParent Parent { get; }
		void RequestLayout();
		void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
	}

	public partial class View : Java.Lang.Object
	{
		public const int NoId = -1;

		Context _context;
		ViewStates _visibility = ViewStates.Visible;
		Drawable _background;
		ViewGroup.LayoutParams _layoutParams;
		float _pivotX = float.NaN, _pivotY = float.NaN;
		bool _willNotDraw;
		bool _attached;
		bool _enabled = true;
		bool _layoutRequested = true;
		bool _hasFocus;

		public View(Context context) : this(context, null) { }
		public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
		{
			_context = context;
			if (attrs is LayoutAttributes la) ApplyViewAttributes(la);
		}

		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			_context = Android.App.Application.Context;
		}

		/// <summary>The common android: attributes of a layout element (the inflater passes them in).</summary>
		void ApplyViewAttributes(LayoutAttributes a)
		{
			var id = a.Get("id");
			if (id != null) Id = a.IdFor(id);
			switch (a.Get("visibility"))
			{
				case "gone": _visibility = ViewStates.Gone; break;
				case "invisible": _visibility = ViewStates.Invisible; break;
			}
			var bg = a.Get("background");
			if (bg != null) _background = Resources.DrawableFromValue(bg);
			if (a.Get("alpha") is string alpha) Alpha = a.Float(alpha);
			if (a.Get("enabled") == "false") _enabled = false;
			if (a.Get("clickable") is string c) Clickable = c == "true";
			if (a.Get("focusable") is string f) Focusable = f == "true";
			if (a.Get("contentDescription") is string cd) ContentDescription = Android.Content.Res.Resources.ResolveValue(cd) ?? cd;
			if (a.Get("tag") is string tag) Tag = tag;
			if (a.Get("rotation") is string rot) Rotation = a.Float(rot);
			if (a.Get("translationZ") is string tz) TranslationZ = a.Dim(tz);
			if (a.Get("elevation") is string el) Elevation = a.Dim(el);
			if (a.Get("minWidth") is string mw) MinimumWidth = (int)a.Dim(mw);
			if (a.Get("minHeight") is string mh) MinimumHeight = (int)a.Dim(mh);
			int p = a.Get("padding") is string pad ? (int)a.Dim(pad) : 0;
			int ph = a.Get("paddingHorizontal") is string phs ? (int)a.Dim(phs) : p;
			int pv = a.Get("paddingVertical") is string pvs ? (int)a.Dim(pvs) : p;
			PaddingLeft = a.Get("paddingLeft") is string pl ? (int)a.Dim(pl) : a.Get("paddingStart") is string ps ? (int)a.Dim(ps) : ph;
			PaddingRight = a.Get("paddingRight") is string pr ? (int)a.Dim(pr) : a.Get("paddingEnd") is string pe ? (int)a.Dim(pe) : ph;
			PaddingTop = a.Get("paddingTop") is string pt ? (int)a.Dim(pt) : pv;
			PaddingBottom = a.Get("paddingBottom") is string pb ? (int)a.Dim(pb) : pv;
		}

		#region identity and state

		public virtual Context Context => _context;
		public Resources Resources => (_context ?? Android.App.Application.Context).Resources;
		public int Id { get; set; } = NoId;
		public object Tag { get; set; }
		public string ContentDescription { get; set; }
		public IViewParent Parent { get; internal set; }
		public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }

		public ViewStates Visibility
		{
			get => _visibility;
			set
			{
				if (_visibility == value) return;
				bool layoutChange = value == ViewStates.Gone || _visibility == ViewStates.Gone;
				_visibility = value;
				if (layoutChange) RequestLayout(); else Invalidate();
			}
		}

		public virtual bool Enabled { get => _enabled; set { _enabled = value; Invalidate(); } }
		public bool Clickable { get; set; }
		public bool LongClickable { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		/// <summary>
		/// Setting Pressed only stores it; Android's setter also refreshes the drawable state and
		/// redraws.
		/// </summary>
		public bool Pressed { get; set; }
		public virtual bool Selected { get; set; }
		public bool Activated { get; set; }
		public bool IsShown { get { View v = this; while (v != null) { if (v._visibility != ViewStates.Visible) return false; v = v.Parent as View; } return _attached; } }
		public bool IsAttachedToWindow => _attached;
		public bool IsFocused => _hasFocus;
		public bool HasFocus => _hasFocus;
		public bool IsInLayout { get; private set; }
		public int MinimumWidth { get; set; }
		public int MinimumHeight { get; set; }
		public void SetMinimumWidth(int minWidth) { MinimumWidth = minWidth; RequestLayout(); }
		public void SetMinimumHeight(int minHeight) { MinimumHeight = minHeight; RequestLayout(); }

		/// <summary>The IBinder of the window the view is attached to (null when detached).</summary>
		public IBinder WindowToken => _attached ? WindowBinder.Instance : null;

		/// <summary>
		/// Stored only: OnTouchEvent here never forwards to it, while Android's OnTouchEvent hands
		/// touches inside Bounds to the delegate view.
		/// </summary>
		public TouchDelegate TouchDelegate { get; set; }

		/// <summary>
		/// Focusable is not checked and no FocusChange fires here; Android returns false for a view
		/// that cannot take focus and notifies focus-change listeners.
		/// </summary>
		public virtual bool RequestFocus()
		{
			if (!_attached || _visibility != ViewStates.Visible) return false;
			RootView.ClearFocusTree();
			_hasFocus = true;
			return true;
		}

		void ClearFocusTree()
		{
			_hasFocus = false;
			if (this is ViewGroup g) foreach (var c in g.Children) c.ClearFocusTree();
		}

		public virtual void ClearFocus() => _hasFocus = false;

		public View FindFocus()
		{
			if (_hasFocus) return this;
			if (this is ViewGroup g) foreach (var c in g.Children) { var f = c.FindFocus(); if (f != null) return f; }
			return null;
		}

		#endregion

		#region transforms

		float _alpha = 1, _translationX, _translationY, _translationZ, _elevation, _scaleX = 1, _scaleY = 1, _rotation;
		public float Alpha { get => _alpha; set { _alpha = value; Invalidate(); } }
		public float TranslationX { get => _translationX; set { _translationX = value; Invalidate(); } }
		public float TranslationY { get => _translationY; set { _translationY = value; Invalidate(); } }
		public float TranslationZ { get => _translationZ; set { _translationZ = value; Invalidate(); } }
		public float Elevation { get => _elevation; set { _elevation = value; Invalidate(); } }
		public float Z { get => _elevation + _translationZ; set => TranslationZ = value - _elevation; }
		public void SetZ(float z) => Z = z;
		public float ScaleX { get => _scaleX; set { _scaleX = value; Invalidate(); } }
		public float ScaleY { get => _scaleY; set { _scaleY = value; Invalidate(); } }
		public float Rotation { get => _rotation; set { _rotation = value; Invalidate(); } }
		public float PivotX { get => float.IsNaN(_pivotX) ? Width / 2f : _pivotX; set { _pivotX = value; Invalidate(); } }
		public float PivotY { get => float.IsNaN(_pivotY) ? Height / 2f : _pivotY; set { _pivotY = value; Invalidate(); } }
		public float GetX() => Left + TranslationX;
		public float GetY() => Top + TranslationY;
		public void SetX(float x) => TranslationX = x - Left;
		public void SetY(float y) => TranslationY = y - Top;
		/// <summary>
		/// Setting ScrollX or ScrollY only stores the value without invalidating, whereas Android
		/// routes it through ScrollTo.
		/// </summary>
		public int ScrollX { get; set; }
		public int ScrollY { get; set; }
		public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; Invalidate(); }
		public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

		/// <summary>The view's own transform (scale and rotation about the pivot, then translation), not
		/// including its position in the parent.</summary>
		public Matrix Matrix
		{
			get
			{
				var m = new Matrix();
				m.SetScale(ScaleX, ScaleY, PivotX, PivotY);
				m.PostRotate(Rotation, PivotX, PivotY);
				m.PostTranslate(TranslationX, TranslationY);
				return m;
			}
		}

		/// <summary>Maps a point of the parent's coordinates into this view's.</summary>
		internal SkiaSharp.SKPoint ParentToLocal(float x, float y)
		{
			var m = Matrix.SKMatrix;
			m = SkiaSharp.SKMatrix.Concat(SkiaSharp.SKMatrix.CreateTranslation(Left - (Parent as View)?.ScrollX ?? 0, Top - (Parent as View)?.ScrollY ?? 0), m);
			if (!m.TryInvert(out var inv)) return new SkiaSharp.SKPoint(float.NaN, float.NaN);
			return inv.MapPoint(x, y);
		}

		#endregion

		#region background and drawing flags

		public Drawable Background { get => _background; set { _background = value; Invalidate(); } }
		public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
		public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Resources.GetDrawable(resid);
		public void SetBackgroundDrawable(Drawable background) => Background = background;
		public void SetWillNotDraw(bool willNotDraw) => _willNotDraw = willNotDraw;
		public bool WillNotDraw() => _willNotDraw;
		bool _willNotCacheDrawing;
		public void SetWillNotCacheDrawing(bool willNotCacheDrawing) => _willNotCacheDrawing = willNotCacheDrawing;
		public bool WillNotCacheDrawing() => _willNotCacheDrawing;
		public Color DrawingCacheBackgroundColor { get; set; }
		public DrawingCacheQuality DrawingCacheQuality { get; set; }
		public bool DrawingCacheEnabled { get; set; }
		public void DestroyDrawingCache() { }
		public void BuildDrawingCache() { }
		public void SetLayerType(LayerType layerType, Paint paint) { }
		public bool ClipToOutline { get; set; }

		#endregion

		#region padding and geometry

		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		/// <summary>
		/// Start and end always map to left and right, since the stub has no layout direction;
		/// Android swaps them in right-to-left layouts.
		/// </summary>
		public int PaddingStart => PaddingLeft;
		public int PaddingEnd => PaddingRight;

		public void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
			RequestLayout();
		}

		public void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);

		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public int MeasuredWidthAndState => MeasuredWidth;
		public int MeasuredHeightAndState => MeasuredHeight;

		public void GetHitRect(Rect outRect)
		{
			var r = SkiaSharp.SKMatrix.Concat(SkiaSharp.SKMatrix.CreateTranslation(Left, Top), Matrix.SKMatrix).MapRect(SkiaSharp.SKRect.Create(0, 0, Width, Height));
			outRect.Set((int)Math.Floor(r.Left), (int)Math.Floor(r.Top), (int)Math.Ceiling(r.Right), (int)Math.Ceiling(r.Bottom));
		}

		/// <summary>
		/// The rect is the view's full bounds in window coordinates, not clipped by its parents,
		/// and the result is IsShown; Android clips to the visible part and returns false when none
		/// of it shows.
		/// </summary>
		public bool GetGlobalVisibleRect(Rect r)
		{
			var loc = new int[2];
			GetLocationInWindow(loc);
			r.Set(loc[0], loc[1], loc[0] + Width, loc[1] + Height);
			return IsShown;
		}

		/// <summary>The view's top-left in its window (translations and parents' scroll included).</summary>
		public void GetLocationInWindow(int[] location)
		{
			var p = ToWindow(0, 0);
			location[0] = (int)Math.Round(p.X);
			location[1] = (int)Math.Round(p.Y);
		}

		/// <summary>
		/// Same as the window location here; Android adds the window's offset on the screen, which
		/// differs for dialogs and popups.
		/// </summary>
		public void GetLocationOnScreen(int[] location) => GetLocationInWindow(location);

		internal SkiaSharp.SKPoint ToWindow(float x, float y)
		{
			var pt = new SkiaSharp.SKPoint(x, y);
			View v = this;
			while (v != null)
			{
				pt = v.Matrix.SKMatrix.MapPoint(pt);
				var parent = v.Parent as View;
				pt = new SkiaSharp.SKPoint(pt.X + v.Left - (parent?.ScrollX ?? 0), pt.Y + v.Top - (parent?.ScrollY ?? 0));
				v = parent;
			}
			return pt;
		}

		#endregion

		#region measure and layout

		public static class MeasureSpec
		{
			const int ModeMask = unchecked((int)0xC0000000);
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
			public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
			public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
			public static string ToString(int spec) => GetMode(spec) + " " + GetSize(spec);
		}

		public ViewGroup.LayoutParams LayoutParameters
		{
			get => _layoutParams;
			set { _layoutParams = value; RequestLayout(); }
		}

		int _oldWidthSpec = int.MinValue, _oldHeightSpec = int.MinValue;

		public void Measure(int widthMeasureSpec, int heightMeasureSpec)
		{
			if (!_layoutRequested && widthMeasureSpec == _oldWidthSpec && heightMeasureSpec == _oldHeightSpec) return;
			_oldWidthSpec = widthMeasureSpec;
			_oldHeightSpec = heightMeasureSpec;
			OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));
		}

		protected int SuggestedMinimumWidth => Math.Max(MinimumWidth, _background?.IntrinsicWidth ?? 0);
		protected int SuggestedMinimumHeight => Math.Max(MinimumHeight, _background?.IntrinsicHeight ?? 0);

		public static int GetDefaultSize(int size, int measureSpec)
		{
			switch (MeasureSpec.GetMode(measureSpec))
			{
				case MeasureSpecMode.AtMost:
				case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(measureSpec);
				default: return size;
			}
		}

		/// <summary>The size a view wants: its desired size clamped by the spec (Android's resolveSize).</summary>
		public static int ResolveSize(int size, int measureSpec)
		{
			int specSize = MeasureSpec.GetSize(measureSpec);
			switch (MeasureSpec.GetMode(measureSpec))
			{
				case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
				case MeasureSpecMode.Exactly: return specSize;
				default: return size;
			}
		}

		/// <summary>
		/// The state is dropped, so a wanted size of 300 under AtMost 200 gives plain 200, where
		/// Android also sets the too-small state bit; MeasuredWidthAndState and
		/// MeasuredHeightAndState likewise carry no state.
		/// </summary>
		public static int ResolveSizeAndState(int size, int measureSpec, int childMeasuredState) => ResolveSize(size, measureSpec);

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}

		public event EventHandler<LayoutChangeEventArgs> LayoutChange;

		public void Layout(int l, int t, int r, int b)
		{
			int oldL = Left, oldT = Top, oldR = Right, oldB = Bottom;
			bool changed = l != oldL || t != oldT || r != oldR || b != oldB;
			Left = l; Top = t; Right = r; Bottom = b;
			if (changed && (r - l != oldR - oldL || b - t != oldB - oldT)) OnSizeChanged(r - l, b - t, oldR - oldL, oldB - oldT);
			if (changed || _layoutRequested)
			{
				IsInLayout = true;
				try { OnLayout(changed, l, t, r, b); }
				finally { IsInLayout = false; }
			}
			_layoutRequested = false;
			if (changed) LayoutChange?.Invoke(this, new LayoutChangeEventArgs(this, l, t, r, b, oldL, oldT, oldR, oldB));
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

		public bool IsLayoutRequested => _layoutRequested;

		public virtual void RequestLayout()
		{
			_layoutRequested = true;
			if (Parent != null) Parent.RequestLayout();
			else if (_attached) WindowRoots.ScheduleTraversal();
		}

		public void ForceLayout() => _layoutRequested = true;

		public virtual void Invalidate() { }
		public void Invalidate(Rect dirty) => Invalidate();
		public void PostInvalidate() => Post(Invalidate);
		public void PostInvalidateOnAnimation() => Post(Invalidate);

		#endregion

		#region drawing

		/// <summary>Draws the view (background, content, children) into the canvas at its own coordinates.</summary>
		public virtual void Draw(Canvas canvas)
		{
			if (_background != null)
			{
				_background.SetBounds(0, 0, Width, Height);
				_background.Draw(canvas);
			}
			if (!_willNotDraw || _background != null) OnDraw(canvas);
			DispatchDraw(canvas);
			OnDrawForeground(canvas);
		}

		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void DispatchDraw(Canvas canvas) { }
		public virtual void OnDrawForeground(Canvas canvas) { }

		#endregion

		#region attach

		internal void AttachToWindow(object owner)
		{
			if (_attached) return;
			_attached = true;
			WindowOwner = owner;
			OnAttachedToWindow();
			if (this is ViewGroup g) foreach (var c in g.Children.ToList()) c.AttachToWindow(owner);
			if (Parent == null) WindowRoots.ScheduleTraversal();
		}

		internal void DetachFromWindow()
		{
			if (!_attached) return;
			if (this is ViewGroup g) foreach (var c in g.Children.ToList()) c.DetachFromWindow();
			_attached = false;
			WindowOwner = null;
			OnDetachedFromWindow();
		}

		/// <summary>The Activity, Dialog or PopupWindow whose window shows this view.</summary>
		public object WindowOwner { get; private set; }

		protected virtual void OnAttachedToWindow() { }
		protected virtual void OnDetachedFromWindow() { }
		protected internal virtual void OnFinishInflate() { }

		#endregion

		#region events

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public interface IOnClickListener : IJavaObject { void OnClick(View v); }
		public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }
		public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }

		IOnClickListener _clickListener;
		IOnLongClickListener _longClickListener;
		IOnTouchListener _touchListener;

		public void SetOnClickListener(IOnClickListener l) { _clickListener = l; Clickable = true; }
		public void SetOnLongClickListener(IOnLongClickListener l) { _longClickListener = l; LongClickable = true; }
		public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;

		public bool HasOnClickListeners => Click != null || _clickListener != null;

		/// <summary>Runs the click handlers (as a tap on the view would). False when nobody listens.</summary>
		public virtual bool PerformClick()
		{
			if (!HasOnClickListeners) return false;
			_clickListener?.OnClick(this);
			Click?.Invoke(this, EventArgs.Empty);
			return true;
		}

		public virtual bool PerformLongClick()
		{
			if (_longClickListener != null && _longClickListener.OnLongClick(this)) return true;
			if (LongClick == null) return false;
			var args = new LongClickEventArgs(true);
			LongClick.Invoke(this, args);
			return args.Handled;
		}

		public void CallOnClick() => PerformClick();

		/// <summary>Delivers a touch event (in this view's coordinates): touch listeners first, then OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (_enabled && _touchListener != null && _touchListener.OnTouch(this, e)) return true;
			if (_enabled && Touch != null)
			{
				var args = new TouchEventArgs(true, e);
				Touch.Invoke(this, args);
				if (args.Handled) return true;
			}
			return OnTouchEvent(e);
		}

		bool _pressedInside;

		/// <summary>Default touch handling: a press and release inside a clickable view clicks it.</summary>
		public virtual bool OnTouchEvent(MotionEvent e)
		{
			bool clickable = Clickable || LongClickable || HasOnClickListeners;
			if (!clickable) return false;
			if (!_enabled) return true;
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down: _pressedInside = true; Pressed = true; break;
				case MotionEventActions.Move:
					if (e.GetX() < 0 || e.GetY() < 0 || e.GetX() >= Width || e.GetY() >= Height) { _pressedInside = false; Pressed = false; }
					break;
				case MotionEventActions.Up:
					Pressed = false;
					if (_pressedInside) PerformClick();
					_pressedInside = false;
					break;
				case MotionEventActions.Cancel: _pressedInside = false; Pressed = false; break;
			}
			return true;
		}

		internal void RaiseFocusChange(bool hasFocus) => FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public MotionEvent Event { get; }
			public bool Handled { get; set; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public class LayoutChangeEventArgs : EventArgs
		{
			public LayoutChangeEventArgs(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
			{
				V = v; Left = left; Top = top; Right = right; Bottom = bottom; OldLeft = oldLeft; OldTop = oldTop; OldRight = oldRight; OldBottom = oldBottom;
			}
			public View V { get; }
			public int Left { get; }
			public int Top { get; }
			public int Right { get; }
			public int Bottom { get; }
			public int OldLeft { get; }
			public int OldTop { get; }
			public int OldRight { get; }
			public int OldBottom { get; }
		}

		#endregion

		#region lookup and posting

		public View FindViewById(int id) => FindViewTraversal(id);
		public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

		protected virtual View FindViewTraversal(int id) => id == Id ? this : null;

		public View FindViewWithTag(object tag) => FindViewWithTagTraversal(tag);
		internal virtual View FindViewWithTagTraversal(object tag) => Equals(Tag, tag) ? this : null;

		public bool Post(Action action) { UiThread.Post(action); return true; }
		public bool Post(Java.Lang.IRunnable action) { UiThread.Post(action.Run); return true; }
		public bool PostDelayed(Action action, long delayMillis) { UiThread.PostDelayed(action, delayMillis); return true; }

		#endregion

		#region animation

		global::Android.Views.Animations.Animation _animationField;
		public global::Android.Views.Animations.Animation Animation { get => _animationField; private set => _animationField = value; }

		/// <summary>Starts an animation: its end state is applied at once, and its AnimationEnd comes on the next loop turn.</summary>
		public void StartAnimation(global::Android.Views.Animations.Animation animation)
		{
			Animation = animation;
			animation.Start(this);
		}

		public void ClearAnimation()
		{
			Animation?.Cancel();
			Animation = null;
		}

		public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

		public void BringToFront()
		{
			if (Parent is ViewGroup g) g.MoveToFront(this);
		}

		#endregion

		public override string ToString() => GetType().Name + (Id != NoId ? "#" + (Android.Content.Res.Resources.NameOf(Id)?.name ?? Id.ToString()) : "");
	}

	/// <summary>The window token handed out by View.WindowToken.</summary>
	internal sealed class WindowBinder : Java.Lang.Object, IBinder
	{
		/// <summary>
		/// One token is shared by every window here, so views in a dialog and in its activity give
		/// the same token, unlike Android, where each window has its own.
		/// </summary>
		public static readonly WindowBinder Instance = new WindowBinder();
	}

	public class TouchDelegate : Java.Lang.Object
	{
		public TouchDelegate(Rect bounds, View delegateView) { Bounds = bounds; DelegateView = delegateView; }
		public Rect Bounds { get; }
		public View DelegateView { get; }
	}
}

namespace Android.OS
{
	public interface IBinder : Android.Runtime.IJavaObject { }
}
