// Stand-in for Xamarin.AndroidX.RecyclerView (AndroidX.RecyclerView.Widget): RecyclerView with its
// Adapter/ViewHolder, linear, grid and staggered layout managers, item decorations and scroll
// listeners. Every item is created and bound (no recycling); the list scrolls by dragging or by
// ScrollToPosition.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Host;

namespace AndroidX.RecyclerView.Widget
{
	public class RecyclerView : ViewGroup
	{
		public const int Horizontal = 0, Vertical = 1;
		public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;
		public const int NoPosition = -1;

		Adapter _adapter;
		LayoutManager _layout;
		ItemAnimator _animator = new DefaultItemAnimator();
		readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
		readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
		readonly List<ViewHolder> _holders = new List<ViewHolder>();
		readonly State _state = new State();
		int _scroll;
		bool _dirty = true;

		public RecyclerView(Context context) : this(context, null) { }
		public RecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		#region nested types

		public abstract class Adapter : Java.Lang.Object
		{
			internal RecyclerView Owner;
			protected Adapter() { }
			protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

			public abstract int ItemCount { get; }
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
			public virtual int GetItemViewType(int position) => 0;
			public virtual long GetItemId(int position) => NoPosition;
			public bool HasStableIds { get; set; }
			public virtual void OnViewRecycled(ViewHolder holder) { }
			public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
			public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

			public void NotifyDataSetChanged() => Owner?.DataChanged();
			public void NotifyItemChanged(int position) => Owner?.DataChanged(position);
			/// <summary>
			/// The payload is dropped here and Bind always passes an empty payload list. AndroidX
			/// instead hands the collected payloads to the three-argument OnBindViewHolder.
			/// </summary>
			public void NotifyItemChanged(int position, Java.Lang.Object payload) => Owner?.DataChanged(position);
			/// <summary>
			/// Ranged changes, inserts, removes and moves each mark the whole list dirty for a full
			/// rebind, with no animation. AndroidX applies these as targeted updates run through
			/// the item animator.
			/// </summary>
			public void NotifyItemRangeChanged(int positionStart, int itemCount) => Owner?.DataChanged();
			public void NotifyItemInserted(int position) => Owner?.DataChanged();
			public void NotifyItemRangeInserted(int positionStart, int itemCount) => Owner?.DataChanged();
			public void NotifyItemRemoved(int position) => Owner?.DataChanged();
			public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Owner?.DataChanged();
			public void NotifyItemMoved(int fromPosition, int toPosition) => Owner?.DataChanged();
		}

		public abstract class ViewHolder : Java.Lang.Object
		{
			internal int Position = NoPosition;
			internal int ViewType;

			protected ViewHolder(View itemView)
			{
				ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
			}

			protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

			public View ItemView { get; }
			/// <summary>
			/// All four position properties return the same bound index. In AndroidX, adapter and
			/// layout positions can differ, and the adapter position is NoPosition while adapter
			/// updates are pending.
			/// </summary>
			public int AdapterPosition => Position;
			public int LayoutPosition => Position;
			public int BindingAdapterPosition => Position;
			public int AbsoluteAdapterPosition => Position;
			public int ItemViewType => ViewType;
			public long ItemId { get; internal set; } = NoPosition;
			public bool IsRecyclable { get; set; } = true;
			public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;
			public override string ToString() => GetType().Name + "{pos=" + Position + "}";
		}

		public class State : Java.Lang.Object
		{
			public int ItemCount { get; internal set; }
			/// <summary>
			/// This is fixed at false, unlike AndroidX, where it is true during the pre-layout pass
			/// of predictive item animations.
			/// </summary>
			public bool IsPreLayout => false;
		}

		public abstract class ItemDecoration : Java.Lang.Object
		{
			public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);
			public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
			public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
		}

		public abstract class OnScrollListener : Java.Lang.Object
		{
			public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
			public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
		}

		public abstract class ItemAnimator : Java.Lang.Object
		{
			/// <summary>
			/// These durations start at zero and nothing here reads them. AndroidX's ItemAnimator
			/// starts with nonzero durations and uses them to animate item changes.
			/// </summary>
			public long ChangeDuration { get; set; }
			public long AddDuration { get; set; }
			public long RemoveDuration { get; set; }
			public long MoveDuration { get; set; }
		}

		/// <summary>Places the items: lanes (columns of a vertical list, rows of a horizontal one).</summary>
		public abstract class LayoutManager : Java.Lang.Object
		{
			internal RecyclerView Owner;
			public virtual int Orientation { get; set; } = Vertical;
			/// <summary>
			/// This flag is stored, as is StackFromEnd, but MeasureItems places items from the
			/// start regardless. AndroidX lays a reversed list out from the end.
			/// </summary>
			public bool ReverseLayout { get; set; }
			internal virtual int Lanes => 1;
			internal virtual int SpanOf(int position) => 1;
			internal virtual bool Staggered => false;
			public virtual bool CanScrollVertically() => Orientation == Vertical;
			public virtual bool CanScrollHorizontally() => Orientation == Horizontal;
			public int ChildCount => Owner?.ChildCount ?? 0;
			public int ItemCount => Owner?._adapter?.ItemCount ?? 0;
			public View GetChildAt(int index) => Owner?.GetChildAt(index);
			public View FindViewByPosition(int position) => Owner?._holders.FirstOrDefault(h => h.Position == position)?.ItemView;
			public virtual void ScrollToPosition(int position) => Owner?.ScrollToPositionInternal(position);
			public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => ScrollToPosition(position);
			public virtual bool IsAutoMeasureEnabled => true;

			/// <summary>Scrolls to the scroller's target position (at once: no screen clock).</summary>
			public void StartSmoothScroll(SmoothScroller smoothScroller)
			{
				smoothScroller.Start(Owner);
				ScrollToPosition(smoothScroller.TargetPosition);
			}
		}

		public abstract class SmoothScroller : Java.Lang.Object
		{
			public int TargetPosition { get; set; } = NoPosition;
			public bool IsRunning { get; private set; }
			internal void Start(RecyclerView rv) { IsRunning = true; OnStart(); IsRunning = false; OnStop(); }
			protected virtual void OnStart() { }
			protected virtual void OnStop() { }
		}

		#endregion

		#region wiring

		public void SetAdapter(Adapter adapter)
		{
			if (_adapter != null) { _adapter.OnDetachedFromRecyclerView(this); _adapter.Owner = null; }
			_adapter = adapter;
			if (adapter != null) { adapter.Owner = this; adapter.OnAttachedToRecyclerView(this); }
			foreach (var h in _holders) RemoveView(h.ItemView);
			_holders.Clear();
			_scroll = 0;
			DataChanged();
		}

		public Adapter GetAdapter() => _adapter;
		public void SetLayoutManager(LayoutManager layout) { if (_layout != null) _layout.Owner = null; _layout = layout; if (layout != null) layout.Owner = this; _scroll = 0; RequestLayout(); }
		public LayoutManager GetLayoutManager() => _layout;
		public void AddItemDecoration(ItemDecoration decor) { _decorations.Add(decor); RequestLayout(); }
		public void RemoveItemDecoration(ItemDecoration decor) { _decorations.Remove(decor); RequestLayout(); }
		public int ItemDecorationCount => _decorations.Count;
		public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);
		public void RemoveOnScrollListener(OnScrollListener listener) => _scrollListeners.Remove(listener);
		public void ClearOnScrollListeners() => _scrollListeners.Clear();
		public ItemAnimator GetItemAnimator() => _animator;
		public void SetItemAnimator(ItemAnimator animator) => _animator = animator;
		public bool HasFixedSize { get; private set; }
		/// <summary>
		/// The value is only stored. In AndroidX it lets adapter changes skip a full requestLayout
		/// of the list.
		/// </summary>
		public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;
		public bool NestedScrollingEnabled { get; set; } = true;
		/// <summary>
		/// Without flinging, this only moves between ScrollStateIdle and ScrollStateDragging and
		/// never reaches ScrollStateSettling. AndroidX settles after a release with velocity.
		/// </summary>
		public int ScrollState { get; private set; }

		public ViewHolder GetChildViewHolder(View child) => _holders.FirstOrDefault(h => h.ItemView == child);
		public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.Position ?? NoPosition;
		public int GetChildLayoutPosition(View child) => GetChildAdapterPosition(child);
		public ViewHolder FindViewHolderForAdapterPosition(int position) => _holders.FirstOrDefault(h => h.Position == position);
		public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);
		/// <summary>The bound holders in adapter order (for the device).</summary>
		public IReadOnlyList<ViewHolder> Holders => _holders;

		public void ScrollToPosition(int position) => ScrollToPositionInternal(position);
		/// <summary>
		/// This jumps to the item at once through the same path as ScrollToPosition. AndroidX
		/// animates the scroll over several frames.
		/// </summary>
		public void SmoothScrollToPosition(int position) => ScrollToPositionInternal(position);
		public void InvalidateItemDecorations() => RequestLayout();

		#endregion

		#region binding

		internal void DataChanged(int position = -1)
		{
			_dirty = true;
			if (position >= 0 && position < _holders.Count && _adapter != null && _holders[position].ViewType == _adapter.GetItemViewType(position))
			{
				Bind(_holders[position], position);
				_dirty = false;
			}
			RequestLayout();
			// as on Android, a list off the window lays out nothing (OnAttachedToWindow rebinds it)
			UiThread.Post(() => { if (_dirty && IsAttachedToWindow) Rebind(); });
		}

		void Bind(ViewHolder h, int position)
		{
			h.Position = position;
			if (_adapter.HasStableIds) h.ItemId = _adapter.GetItemId(position);
			_adapter.OnBindViewHolder(h, position, new List<Java.Lang.Object>());
		}

		/// <summary>Creates or reuses one holder per item and binds it to its position.</summary>
		void Rebind()
		{
			_dirty = false;
			int count = _adapter?.ItemCount ?? 0;
			_state.ItemCount = count;
			var pool = _holders.ToList();
			_holders.Clear();
			var used = new List<ViewHolder>();
			for (int i = 0; i < count; i++)
			{
				int type = _adapter.GetItemViewType(i);
				var h = pool.FirstOrDefault(p => p.ViewType == type);
				if (h != null) pool.Remove(h);
				else
				{
					h = _adapter.OnCreateViewHolder(this, type);
					h.ViewType = type;
				}
				_holders.Add(h);
				Bind(h, i);
			}
			foreach (var h in pool) { _adapter?.OnViewRecycled(h); h.Position = NoPosition; }
			// children in adapter order
			foreach (var c in Children.ToList()) if (!_holders.Any(h => h.ItemView == c)) RemoveView(c);
			for (int i = 0; i < _holders.Count; i++)
			{
				var v = _holders[i].ItemView;
				if (v.Parent == this && IndexOfChild(v) == i) continue;
				if (v.Parent is ViewGroup g) g.RemoveView(v);
				AddView(v, i, v.LayoutParameters ?? new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
			}
			RequestLayout();
		}

		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();
			if (_dirty) UiThread.Post(() => { if (_dirty) Rebind(); });
		}

		#endregion

		#region measure and layout

		readonly List<Rect> _itemRects = new List<Rect>();
		int _contentMain, _measuredLanes;

		bool VerticalList => (_layout?.Orientation ?? Vertical) == Vertical;

		Rect Offsets(View v)
		{
			var total = new Rect();
			foreach (var d in _decorations)
			{
				var r = new Rect();
				d.GetItemOffsets(r, v, this, _state);
				total.Set(total.Left + r.Left, total.Top + r.Top, total.Right + r.Right, total.Bottom + r.Bottom);
			}
			return total;
		}

		/// <summary>Measures the items into lanes; returns the content length along the scroll axis and
		/// the cross size wanted.</summary>
		(int main, int cross) MeasureItems(int crossAvailable, MeasureSpecMode crossMode)
		{
			_itemRects.Clear();
			if (_layout == null) return (0, 0);
			bool vertical = VerticalList;
			int lanes = Math.Max(1, _layout.Lanes);
			_measuredLanes = lanes;
			float laneSize = crossMode == MeasureSpecMode.Unspecified ? 0 : (float)crossAvailable / lanes;
			var laneEnds = new int[lanes];
			int rowStart = 0, rowEnd = 0, laneCursor = 0, crossWanted = 0;
			for (int i = 0; i < _holders.Count; i++)
			{
				var v = _holders[i].ItemView;
				var lp = v.LayoutParameters ?? new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
				var off = Offsets(v);
				int span = Math.Min(lanes, Math.Max(1, _layout.SpanOf(i)));
				int lane;
				if (_layout.Staggered) lane = Array.IndexOf(laneEnds, laneEnds.Min());
				else
				{
					if (laneCursor + span > lanes) { laneCursor = 0; rowStart = rowEnd; }
					lane = laneCursor;
					laneCursor += span;
				}
				int crossSize = laneSize > 0 ? (int)(laneSize * span) : 0;
				int offCross = vertical ? off.Left + off.Right : off.Top + off.Bottom;
				int offMain = vertical ? off.Top + off.Bottom : off.Left + off.Right;
				int crossSpec = laneSize > 0 ? GetChildMeasureSpec(MeasureSpec.MakeMeasureSpec(crossSize, crossMode), offCross, vertical ? lp.Width : lp.Height)
					: MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
				int lpMain = vertical ? lp.Height : lp.Width;
				int mainSpec = lpMain >= 0 ? MeasureSpec.MakeMeasureSpec(lpMain, MeasureSpecMode.Exactly) : MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
				if (vertical) v.Measure(crossSpec, mainSpec); else v.Measure(mainSpec, crossSpec);
				int childMain = (vertical ? v.MeasuredHeight : v.MeasuredWidth) + offMain;
				int childCross = (vertical ? v.MeasuredWidth : v.MeasuredHeight) + offCross;
				// a wrap_content list (at most) wants its items' cross size, as Android's auto-measure gives it
				crossWanted = Math.Max(crossWanted, crossMode == MeasureSpecMode.Exactly ? 0 : childCross * lanes);
				int start = _layout.Staggered ? laneEnds[lane] : rowStart;
				int crossStart = (int)(lane * laneSize) + (vertical ? off.Left : off.Top);
				if (laneSize == 0) crossStart = lane * (childCross) + (vertical ? off.Left : off.Top);
				int mainStart = start + (vertical ? off.Top : off.Left);
				var r = vertical
					? new Rect(crossStart, mainStart, crossStart + v.MeasuredWidth, mainStart + v.MeasuredHeight)
					: new Rect(mainStart, crossStart, mainStart + v.MeasuredWidth, crossStart + v.MeasuredHeight);
				_itemRects.Add(r);
				int end = start + childMain;
				for (int l = lane; l < lane + span; l++) laneEnds[l] = Math.Max(laneEnds[l], end);
				rowEnd = Math.Max(rowEnd, end);
			}
			return (laneEnds.DefaultIfEmpty(0).Max(), crossWanted);
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			bool vertical = VerticalList;
			int crossSpec = vertical ? widthMeasureSpec : heightMeasureSpec;
			int crossPad = vertical ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;
			int mainPad = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
			var (main, cross) = MeasureItems(Math.Max(0, MeasureSpec.GetSize(crossSpec) - crossPad), MeasureSpec.GetMode(crossSpec));
			_contentMain = main;
			int w = vertical ? ResolveSize(cross + crossPad, widthMeasureSpec) : ResolveSize(main + mainPad, widthMeasureSpec);
			int h = vertical ? ResolveSize(main + mainPad, heightMeasureSpec) : ResolveSize(cross + crossPad, heightMeasureSpec);
			SetMeasuredDimension(Math.Max(w, SuggestedMinimumWidth), Math.Max(h, SuggestedMinimumHeight));
			if (MeasureSpec.GetMode(crossSpec) == MeasureSpecMode.Unspecified || (vertical ? MeasuredWidth : MeasuredHeight) - crossPad != MeasureSpec.GetSize(crossSpec) - crossPad)
				MeasureItems((vertical ? MeasuredWidth : MeasuredHeight) - crossPad, MeasureSpecMode.Exactly);
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			bool vertical = VerticalList;
			// a subclass may change the span count after measuring (auto-fit grids)
			if (_layout != null && Math.Max(1, _layout.Lanes) != _measuredLanes)
				_contentMain = MeasureItems(vertical ? r - l - PaddingLeft - PaddingRight : b - t - PaddingTop - PaddingBottom, MeasureSpecMode.Exactly).main;
			ClampScroll();
			for (int i = 0; i < _holders.Count && i < _itemRects.Count; i++)
			{
				var rect = _itemRects[i];
				int dx = PaddingLeft - (vertical ? 0 : _scroll), dy = PaddingTop - (vertical ? _scroll : 0);
				_holders[i].ItemView.Layout(rect.Left + dx, rect.Top + dy, rect.Right + dx, rect.Bottom + dy);
			}
		}

		int MaxScroll => Math.Max(0, _contentMain - (VerticalList ? Height - PaddingTop - PaddingBottom : Width - PaddingLeft - PaddingRight));

		void ClampScroll() => _scroll = Math.Max(0, Math.Min(_scroll, MaxScroll));

		void ScrollToPositionInternal(int position)
		{
			if (_dirty) Rebind();
			if (position < 0 || position >= _itemRects.Count) { RequestLayout(); return; }
			var rect = _itemRects[position];
			int start = VerticalList ? rect.Top : rect.Left, end = VerticalList ? rect.Bottom : rect.Right;
			int viewport = VerticalList ? Height - PaddingTop - PaddingBottom : Width - PaddingLeft - PaddingRight;
			int target = _scroll;
			if (start < _scroll) target = start;
			else if (end > _scroll + viewport) target = end - viewport;
			ScrollContent(target - _scroll);
		}

		/// <summary>Scrolls the content by delta pixels along the list; returns the distance moved.</summary>
		public int ScrollContent(int delta)
		{
			int old = _scroll;
			_scroll += delta;
			ClampScroll();
			int moved = _scroll - old;
			if (moved != 0)
			{
				OnLayout(false, Left, Top, Right, Bottom);
				foreach (var sl in _scrollListeners.ToList()) sl.OnScrolled(this, VerticalList ? 0 : moved, VerticalList ? moved : 0);
			}
			return moved;
		}

		internal (int first, int last, int firstComplete, int lastComplete) VisibleRange()
		{
			int viewport = VerticalList ? Height - PaddingTop - PaddingBottom : Width - PaddingLeft - PaddingRight;
			int first = -1, last = -1, fc = -1, lc = -1;
			for (int i = 0; i < _itemRects.Count; i++)
			{
				var r = _itemRects[i];
				int s = (VerticalList ? r.Top : r.Left) - _scroll, e = (VerticalList ? r.Bottom : r.Right) - _scroll;
				if (e > 0 && s < viewport) { if (first < 0) first = i; last = i; }
				if (s >= 0 && e <= viewport) { if (fc < 0) fc = i; lc = i; }
			}
			return (first, last, fc, lc);
		}

		protected override void DispatchDraw(Canvas canvas)
		{
			foreach (var d in _decorations) d.OnDraw(canvas, this, _state);
			base.DispatchDraw(canvas);
			foreach (var d in _decorations) d.OnDrawOver(canvas, this, _state);
		}

		#endregion

		#region touch scrolling

		float _downMain, _lastMain;
		bool _dragging;

		float MainOf(MotionEvent e) => VerticalList ? e.GetY() : e.GetX();

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			switch (ev.ActionMasked)
			{
				case MotionEventActions.Down: _downMain = _lastMain = MainOf(ev); _dragging = false; break;
				case MotionEventActions.Move:
					if (!_dragging && Math.Abs(MainOf(ev) - _downMain) > 8 * Resources.DisplayMetrics.Density) StartDrag();
					break;
			}
			return _dragging;
		}

		void StartDrag()
		{
			_dragging = true;
			ScrollState = ScrollStateDragging;
			foreach (var sl in _scrollListeners.ToList()) sl.OnScrollStateChanged(this, ScrollStateDragging);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down: _downMain = _lastMain = MainOf(e); return true;
				case MotionEventActions.Move:
					if (!_dragging) StartDrag();
					ScrollContent((int)(_lastMain - MainOf(e)));
					_lastMain = MainOf(e);
					return true;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					if (_dragging)
					{
						_dragging = false;
						ScrollState = ScrollStateIdle;
						foreach (var sl in _scrollListeners.ToList()) sl.OnScrollStateChanged(this, ScrollStateIdle);
					}
					return true;
			}
			return true;
		}

		#endregion

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		/// <summary>
		/// Any MarginLayoutParams is accepted here. AndroidX requires RecyclerView.LayoutParams and
		/// also asks the layout manager to check them.
		/// </summary>
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams;
	}

	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = RecyclerView.Horizontal, Vertical = RecyclerView.Vertical;
		public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
		public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
		/// <summary>
		/// The attributes are ignored, so orientation keeps the base default of Vertical and
		/// ReverseLayout stays false. AndroidX reads orientation, reverseLayout and stackFromEnd
		/// from the attributes.
		/// </summary>
		public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) { }

		public bool StackFromEnd { get; set; }
		public int FindFirstVisibleItemPosition() => Owner?.VisibleRange().first ?? RecyclerView.NoPosition;
		public int FindLastVisibleItemPosition() => Owner?.VisibleRange().last ?? RecyclerView.NoPosition;
		public int FindFirstCompletelyVisibleItemPosition() => Owner?.VisibleRange().firstComplete ?? RecyclerView.NoPosition;
		public int FindLastCompletelyVisibleItemPosition() => Owner?.VisibleRange().lastComplete ?? RecyclerView.NoPosition;
		/// <summary>
		/// The offset is ignored and this behaves as plain ScrollToPosition. AndroidX places the
		/// item at that offset from the layout's start edge.
		/// </summary>
		public void ScrollToPositionWithOffset(int position, int offset) => ScrollToPosition(position);
	}

	public class LinearSmoothScroller : RecyclerView.SmoothScroller
	{
		readonly Context _context;
		public LinearSmoothScroller(Context context) { _context = context; }
		/// <summary>Milliseconds to scroll one pixel (a smooth scroll's speed; scrolling here is immediate).</summary>
		protected virtual float CalculateSpeedPerPixel(DisplayMetrics displayMetrics) => 25f / displayMetrics.DensityDpi;
		protected virtual int CalculateTimeForScrolling(int dx) => (int)Math.Ceiling(Math.Abs(dx) * CalculateSpeedPerPixel(_context.Resources.DisplayMetrics));
	}

	public class GridLayoutManager : LinearLayoutManager
	{
		public GridLayoutManager(Context context, int spanCount) : this(context, spanCount, Vertical, false) { }
		public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }

		public int SpanCount { get; set; }
		public SpanSizeLookup SpanSizeLookupInstance { get; private set; }
		public void SetSpanSizeLookup(SpanSizeLookup lookup) => SpanSizeLookupInstance = lookup;
		internal override int Lanes => SpanCount;
		internal override int SpanOf(int position) => SpanSizeLookupInstance?.GetSpanSize(position) ?? 1;

		public abstract class SpanSizeLookup : Java.Lang.Object
		{
			public abstract int GetSpanSize(int position);
		}
	}

	public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = RecyclerView.Horizontal, Vertical = RecyclerView.Vertical;
		public const int GapHandlingNone = 0, GapHandlingMoveItemsBetweenSpans = 2;

		public StaggeredGridLayoutManager(int spanCount, int orientation) { SpanCount = spanCount; Orientation = orientation; }
		public int SpanCount { get; set; }
		/// <summary>
		/// This has no effect here, because MeasureItems always puts each item into the lane whose
		/// end is lowest. In AndroidX the strategy decides how gaps between spans are handled.
		/// </summary>
		public int GapStrategy { get; set; } = GapHandlingMoveItemsBetweenSpans;
		public void InvalidateSpanAssignments() => Owner?.RequestLayout();
		internal override int Lanes => SpanCount;
		internal override bool Staggered => true;
	}

	public abstract class SimpleItemAnimator : RecyclerView.ItemAnimator
	{
		public bool SupportsChangeAnimations { get; set; } = true;
	}

	public class DefaultItemAnimator : SimpleItemAnimator { }
}
