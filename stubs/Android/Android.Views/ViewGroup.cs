// Stand-in for Android.Views.ViewGroup and its LayoutParams (Mono.Android): children in order,
// the standard child measure-spec rule, drawing children in z-order with their transforms and
// clipping, and touch dispatch to the child under the finger.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public class ViewGroup : View, IViewParent
	{
		readonly List<View> _children = new List<View>();

		public ViewGroup(Context context) : this(context, null) { }
		public ViewGroup(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			SetWillNotDraw(true);
			if (attrs is LayoutAttributes a)
			{
				if (a.Get("clipChildren") == "false") ClipChildren = false;
				if (a.Get("clipToPadding") == "false") ClipToPadding = false;
			}
		}

		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { SetWillNotDraw(true); }

		IViewParent IViewParent.Parent => Parent;

		internal IReadOnlyList<View> Children => _children;
		public int ChildCount => _children.Count;
		public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
		public int IndexOfChild(View child) => _children.IndexOf(child);
		public bool ClipChildren { get; set; } = true;
		public bool ClipToPadding { get; set; } = true;
		public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;
		public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

		#region layout params

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }

			public LayoutParams(Context c, IAttributeSet attrs)
			{
				var a = attrs as LayoutAttributes;
				Width = a?.LayoutSize("layout_width") ?? WrapContent;
				Height = a?.LayoutSize("layout_height") ?? WrapContent;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }

			public MarginLayoutParams(LayoutParams source) : base(source)
			{
				if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
			}

			public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				if (!(attrs is LayoutAttributes a)) return;
				// In Android a set layout_margin overrides every side-specific and
				// horizontal/vertical margin, but here it is only the fallback when none of those
				// is given.
				int all = a.Get("layout_margin") is string m ? (int)a.Dim(m) : 0;
				int h = a.Get("layout_marginHorizontal") is string hs ? (int)a.Dim(hs) : all;
				int v = a.Get("layout_marginVertical") is string vs ? (int)a.Dim(vs) : all;
				LeftMargin = a.Get("layout_marginLeft") is string l ? (int)a.Dim(l) : a.Get("layout_marginStart") is string st ? (int)a.Dim(st) : h;
				RightMargin = a.Get("layout_marginRight") is string r ? (int)a.Dim(r) : a.Get("layout_marginEnd") is string en ? (int)a.Dim(en) : h;
				TopMargin = a.Get("layout_marginTop") is string t ? (int)a.Dim(t) : v;
				BottomMargin = a.Get("layout_marginBottom") is string b ? (int)a.Dim(b) : v;
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			/// <summary>
			/// Android keeps start and end margins separate and resolves them by layout direction;
			/// this stub always maps them to left and right.
			/// </summary>
			public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
			public int MarginEnd { get => RightMargin; set => RightMargin = value; }

			public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}

		protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
		public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => p;
		protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;

		#endregion

		#region children

		public void AddView(View child) => AddView(child, -1);

		public void AddView(View child, int index)
		{
			var lp = child.LayoutParameters;
			if (lp == null) lp = GenerateDefaultLayoutParams();
			AddView(child, index, lp);
		}

		public void AddView(View child, int width, int height)
		{
			var lp = GenerateDefaultLayoutParams();
			lp.Width = width;
			lp.Height = height;
			AddView(child, -1, lp);
		}

		public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (!CheckLayoutParams(@params)) @params = GenerateLayoutParams(@params);
			child.LayoutParameters = @params;
			// An index past the end is appended here, whereas Android's addView throws
			// IndexOutOfBoundsException when the index is greater than the child count.
			if (index < 0 || index > _children.Count) _children.Add(child); else _children.Insert(index, child);
			child.Parent = this;
			if (IsAttachedToWindow) child.AttachToWindow(WindowOwner);
			OnViewAdded(child);
			RequestLayout();
		}

		public virtual void RemoveView(View view)
		{
			if (!_children.Remove(view)) return;
			Detach(view);
			RequestLayout();
		}

		public void RemoveViewAt(int index) => RemoveView(_children[index]);

		public virtual void RemoveAllViews()
		{
			foreach (var v in _children.ToList()) Detach(v);
			_children.Clear();
			RequestLayout();
		}

		/// <summary>
		/// This stub calls RemoveAllViews, which requests a layout; Android's
		/// removeAllViewsInLayout removes the children without requesting a layout.
		/// </summary>
		public void RemoveAllViewsInLayout() => RemoveAllViews();

		void Detach(View view)
		{
			view.DetachFromWindow();
			view.Parent = null;
			OnViewRemoved(view);
		}

		public virtual void OnViewAdded(View child) { }
		public virtual void OnViewRemoved(View child) { }

		internal void MoveToFront(View child)
		{
			if (_children.Remove(child)) { _children.Add(child); RequestLayout(); }
		}

		protected override View FindViewTraversal(int id)
		{
			if (id == Id) return this;
			foreach (var c in _children)
			{
				var v = c.FindViewById(id);
				if (v != null) return v;
			}
			return null;
		}

		internal override View FindViewWithTagTraversal(object tag)
		{
			if (Equals(Tag, tag)) return this;
			foreach (var c in _children)
			{
				var v = c.FindViewWithTagTraversal(tag);
				if (v != null) return v;
			}
			return null;
		}

		public void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { _disallowIntercept = disallowIntercept; (Parent as ViewGroup)?.RequestDisallowInterceptTouchEvent(disallowIntercept); }

		#endregion

		#region measure

		/// <summary>Android's getChildMeasureSpec: what a child may be given its layout size and the parent's spec.</summary>
		public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
		{
			var specMode = MeasureSpec.GetMode(spec);
			int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
			int resultSize = 0;
			var resultMode = MeasureSpecMode.Unspecified;
			switch (specMode)
			{
				case MeasureSpecMode.Exactly:
					if (childDimension >= 0) { resultSize = childDimension; resultMode = MeasureSpecMode.Exactly; }
					else if (childDimension == LayoutParams.MatchParent) { resultSize = size; resultMode = MeasureSpecMode.Exactly; }
					else if (childDimension == LayoutParams.WrapContent) { resultSize = size; resultMode = MeasureSpecMode.AtMost; }
					break;
				case MeasureSpecMode.AtMost:
					if (childDimension >= 0) { resultSize = childDimension; resultMode = MeasureSpecMode.Exactly; }
					else { resultSize = size; resultMode = MeasureSpecMode.AtMost; }
					break;
				// With an UNSPECIFIED parent, a MatchParent or WrapContent child gets size 0 here,
				// while Android, for apps targeting API 23 or later, passes the parent's remaining
				// size (still UNSPECIFIED).
				default:
					if (childDimension >= 0) { resultSize = childDimension; resultMode = MeasureSpecMode.Exactly; }
					break;
			}
			return MeasureSpec.MakeMeasureSpec(resultSize, resultMode);
		}

		protected virtual void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
		{
			var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
			child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight, lp.Width),
				GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom, lp.Height));
		}

		protected virtual void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
		{
			var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
			var m = lp as MarginLayoutParams;
			child.Measure(
				GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + (m?.LeftMargin ?? 0) + (m?.RightMargin ?? 0) + widthUsed, lp.Width),
				GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + (m?.TopMargin ?? 0) + (m?.BottomMargin ?? 0) + heightUsed, lp.Height));
		}

		protected void MeasureChildren(int widthMeasureSpec, int heightMeasureSpec)
		{
			foreach (var c in _children)
				if (c.Visibility != ViewStates.Gone) MeasureChild(c, widthMeasureSpec, heightMeasureSpec);
		}

		/// <summary>A plain ViewGroup lays children out like a FrameLayout (top-left, own size).</summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int w = 0, h = 0;
			foreach (var c in _children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
				var m = c.LayoutParameters as MarginLayoutParams;
				w = Math.Max(w, c.MeasuredWidth + (m?.LeftMargin ?? 0) + (m?.RightMargin ?? 0));
				h = Math.Max(h, c.MeasuredHeight + (m?.TopMargin ?? 0) + (m?.BottomMargin ?? 0));
			}
			SetMeasuredDimension(ResolveSize(Math.Max(w + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize(Math.Max(h + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
		}

		/// <summary>
		/// Android declares onLayout abstract on ViewGroup; this stub gives it a body that places
		/// each child at its padding plus margin.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			foreach (var c in _children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var m = c.LayoutParameters as MarginLayoutParams;
				int x = PaddingLeft + (m?.LeftMargin ?? 0), y = PaddingTop + (m?.TopMargin ?? 0);
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
			}
		}

		#endregion

		#region drawing

		/// <summary>Children in drawing order: by Z, then by index.</summary>
		internal IEnumerable<View> DrawingOrder() => _children.Select((c, i) => (c, i)).OrderBy(x => x.c.Z).ThenBy(x => x.i).Select(x => x.c);

		protected override void DispatchDraw(Canvas canvas)
		{
			var sk = canvas.SKCanvas;
			int save = sk.Save();
			if (ClipToPadding && (PaddingLeft | PaddingTop | PaddingRight | PaddingBottom) != 0)
				sk.ClipRect(new SkiaSharp.SKRect(ScrollX + PaddingLeft, ScrollY + PaddingTop, ScrollX + Width - PaddingRight, ScrollY + Height - PaddingBottom));
			foreach (var child in DrawingOrder().ToList()) DrawChild(canvas, child);
			sk.RestoreToCount(save);
		}

		protected virtual bool DrawChild(Canvas canvas, View child)
		{
			if (child.Visibility != ViewStates.Visible || child.Alpha <= 0) return false;
			var sk = canvas.SKCanvas;
			int save = sk.Save();
			sk.Translate(child.Left - ScrollX, child.Top - ScrollY);
			var m = child.Matrix.SKMatrix;
			sk.Concat(ref m);
			if (ClipChildren) sk.ClipRect(new SkiaSharp.SKRect(0, 0, child.Width, child.Height));
			if (child.Alpha < 1) sk.SaveLayer(new SkiaSharp.SKPaint { Color = SkiaSharp.SKColors.Black.WithAlpha((byte)(child.Alpha * 255)) });
			child.Draw(canvas);
			sk.RestoreToCount(save);
			return true;
		}

		#endregion

		#region touch

		View _touchTarget;
		bool _disallowIntercept;

		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

		/// <summary>Offers the event to the child under it (top-most first), then to this view itself.</summary>
		public override bool DispatchTouchEvent(MotionEvent ev)
		{
			var action = ev.ActionMasked;
			if (action == MotionEventActions.Down) { _touchTarget = null; _disallowIntercept = false; }

			bool intercepted = !_disallowIntercept && (action == MotionEventActions.Down || _touchTarget != null) && OnInterceptTouchEvent(ev);
			if (intercepted && _touchTarget != null)
			{
				using (var cancel = MotionEvent.Obtain(ev)) { cancel.Action = MotionEventActions.Cancel; DispatchToChild(_touchTarget, cancel); }
				_touchTarget = null;
			}

			bool handled = false;
			if (!intercepted)
			{
				// Only the first Down picks a target; unlike Android, a second finger
				// (PointerDown) never gets its own target and is not split across children.
				if (action == MotionEventActions.Down)
				{
					foreach (var child in DrawingOrder().Reverse().ToList())
					{
						if (child.Visibility != ViewStates.Visible) continue;
						var p = child.ParentToLocal(ev.GetX(), ev.GetY());
						if (p.X < 0 || p.Y < 0 || p.X >= child.Width || p.Y >= child.Height) continue;
						if (DispatchToChild(child, ev)) { _touchTarget = child; handled = true; break; }
					}
				}
				else if (_touchTarget != null) handled = DispatchToChild(_touchTarget, ev);
			}
			// When this view intercepts a gesture that already has a target, Android sends that
			// event only as a Cancel to the child; this stub also offers it to the view itself.
			if (!handled && (_touchTarget == null || intercepted)) handled = base.DispatchTouchEvent(ev);
			if (action == MotionEventActions.Up || action == MotionEventActions.Cancel) _touchTarget = null;
			return handled;
		}

		bool DispatchToChild(View child, MotionEvent ev)
		{
			using (var local = MotionEvent.Obtain(ev))
			{
				var m = SkiaSharp.SKMatrix.Concat(SkiaSharp.SKMatrix.CreateTranslation(child.Left - ScrollX, child.Top - ScrollY), child.Matrix.SKMatrix);
				if (!m.TryInvert(out var inv)) return false;
				local.Transform(new Matrix(inv));
				return child.DispatchTouchEvent(local);
			}
		}

		#endregion
	}
}
