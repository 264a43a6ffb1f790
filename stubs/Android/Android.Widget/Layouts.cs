// Stand-in for Android.Widget.FrameLayout, LinearLayout, RelativeLayout, ScrollView and
// HorizontalScrollView (Mono.Android): their measure and layout rules (gravity, margins, weights,
// stacking; RelativeLayout as an overlay honouring the alignParent/center rules).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	internal static class GravityParser
	{
		public static GravityFlags Parse(string value)
		{
			if (value == null) return GravityFlags.NoGravity;
			GravityFlags g = 0;
			foreach (var part in value.Split('|'))
			{
				switch (part.Trim())
				{
					case "top": g |= GravityFlags.Top; break;
					case "bottom": g |= GravityFlags.Bottom; break;
					// "start" and "end" become the fixed Left and Right flags here, so a
					// right-to-left layout direction is never honoured, unlike Android, which
					// keeps them as relative Start and End gravity resolved by layout direction.
					case "left": case "start": g |= GravityFlags.Left; break;
					case "right": case "end": g |= GravityFlags.Right; break;
					case "center_vertical": g |= GravityFlags.CenterVertical; break;
					case "center_horizontal": g |= GravityFlags.CenterHorizontal; break;
					case "center": g |= GravityFlags.Center; break;
					case "fill_vertical": g |= GravityFlags.FillVertical; break;
					case "fill_horizontal": g |= GravityFlags.FillHorizontal; break;
					case "fill": g |= GravityFlags.Fill; break;
				}
			}
			return g;
		}

		public static int Margin(View c, bool horizontal, bool start)
		{
			var m = c.LayoutParameters as ViewGroup.MarginLayoutParams;
			if (m == null) return 0;
			return horizontal ? (start ? m.LeftMargin : m.RightMargin) : (start ? m.TopMargin : m.BottomMargin);
		}

		/// <summary>Places a measured child inside (l,t,r,b) by gravity and margins.</summary>
		public static void Place(View c, GravityFlags gravity, int l, int t, int r, int b)
		{
			int w = c.MeasuredWidth, h = c.MeasuredHeight;
			int ml = Margin(c, true, true), mr = Margin(c, true, false), mt = Margin(c, false, true), mb = Margin(c, false, false);
			var hg = gravity & GravityFlags.HorizontalGravityMask;
			var vg = gravity & GravityFlags.VerticalGravityMask;
			int x = hg == GravityFlags.CenterHorizontal ? l + (r - l - w + ml - mr) / 2 : hg == GravityFlags.Right ? r - w - mr : l + ml;
			int y = vg == GravityFlags.CenterVertical ? t + (b - t - h + mt - mb) / 2 : vg == GravityFlags.Bottom ? b - h - mb : t + mt;
			c.Layout(x, y, x + w, y + h);
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : this(context, null) { }
		public FrameLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams f) Gravity = f.Gravity; }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { Gravity = GravityParser.Parse((attrs as LayoutAttributes)?.Get("layout_gravity")); }
			public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		/// <summary>
		/// Any MarginLayoutParams passes this check, whereas Android's FrameLayout accepts only its
		/// own FrameLayout.LayoutParams.
		/// </summary>
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams;

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int w = 0, h = 0;
			var matchChildren = new List<View>();
			bool exact = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly && MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly;
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
				w = Math.Max(w, c.MeasuredWidth + GravityParser.Margin(c, true, true) + GravityParser.Margin(c, true, false));
				h = Math.Max(h, c.MeasuredHeight + GravityParser.Margin(c, false, true) + GravityParser.Margin(c, false, false));
				var lp = c.LayoutParameters;
				if (!exact && lp != null && (lp.Width == ViewGroup.LayoutParams.MatchParent || lp.Height == ViewGroup.LayoutParams.MatchParent)) matchChildren.Add(c);
			}
			SetMeasuredDimension(ResolveSize(Math.Max(w + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize(Math.Max(h + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
			// children that match the parent take the size the frame ended up with
			foreach (var c in matchChildren)
			{
				var lp = c.LayoutParameters;
				int cw = lp.Width == ViewGroup.LayoutParams.MatchParent
					? MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasuredWidth - PaddingLeft - PaddingRight - GravityParser.Margin(c, true, true) - GravityParser.Margin(c, true, false)), MeasureSpecMode.Exactly)
					: GetChildMeasureSpec(widthMeasureSpec, PaddingLeft + PaddingRight + GravityParser.Margin(c, true, true) + GravityParser.Margin(c, true, false), lp.Width);
				int ch = lp.Height == ViewGroup.LayoutParams.MatchParent
					? MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasuredHeight - PaddingTop - PaddingBottom - GravityParser.Margin(c, false, true) - GravityParser.Margin(c, false, false)), MeasureSpecMode.Exactly)
					: GetChildMeasureSpec(heightMeasureSpec, PaddingTop + PaddingBottom + GravityParser.Margin(c, false, true) + GravityParser.Margin(c, false, false), lp.Height);
				c.Measure(cw, ch);
			}
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var g = (c.LayoutParameters as LayoutParams)?.Gravity ?? GravityFlags.NoGravity;
				if (g == GravityFlags.NoGravity) g = GravityFlags.Top | GravityFlags.Left;
				GravityParser.Place(c, g, PaddingLeft, PaddingTop, right - left - PaddingRight, bottom - top - PaddingBottom);
			}
		}
	}

	public class LinearLayout : ViewGroup
	{
		Orientation _orientation = Orientation.Horizontal;

		public LinearLayout(Context context) : this(context, null) { }
		public LinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			if (attrs is LayoutAttributes a)
			{
				if (a.Get("orientation") == "vertical") _orientation = Orientation.Vertical;
				if (a.Get("gravity") is string g) Gravity = GravityParser.Parse(g);
				if (a.Get("weightSum") is string ws) WeightSum = a.Float(ws);
			}
		}
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Orientation Orientation { get => _orientation; set { _orientation = value; RequestLayout(); } }
		public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
		public void SetGravity(GravityFlags gravity) { Gravity = gravity; RequestLayout(); }
		public float WeightSum { get; set; } = -1;

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; } }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				if (attrs is LayoutAttributes a)
				{
					if (a.Get("layout_weight") is string w) Weight = a.Float(w);
					Gravity = GravityParser.Parse(a.Get("layout_gravity"));
				}
			}
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
			Orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			bool vertical = Orientation == Orientation.Vertical;
			int mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec;
			int crossSpec = vertical ? widthMeasureSpec : heightMeasureSpec;
			int mainPad = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
			int crossPad = vertical ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;
			var visible = Children.Where(c => c.Visibility != ViewStates.Gone).ToList();
			float totalWeight = 0;
			int used = 0, cross = 0;

			int ChildMain(View c) => vertical ? c.MeasuredHeight : c.MeasuredWidth;
			int ChildCross(View c) => vertical ? c.MeasuredWidth : c.MeasuredHeight;
			int MainMargins(View c) => GravityParser.Margin(c, !vertical, true) + GravityParser.Margin(c, !vertical, false);
			int CrossMargins(View c) => GravityParser.Margin(c, vertical, true) + GravityParser.Margin(c, vertical, false);
			int LpMain(ViewGroup.LayoutParams lp) => vertical ? lp.Height : lp.Width;
			int LpCross(ViewGroup.LayoutParams lp) => vertical ? lp.Width : lp.Height;

			void MeasureAlong(View c, int mainChildSpec)
			{
				var lp = c.LayoutParameters;
				int crossChildSpec = GetChildMeasureSpec(crossSpec, crossPad + CrossMargins(c), LpCross(lp));
				if (vertical) c.Measure(crossChildSpec, mainChildSpec); else c.Measure(mainChildSpec, crossChildSpec);
			}

			bool mainExact = MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Unspecified;
			foreach (var c in visible)
			{
				var lp = c.LayoutParameters as LayoutParams ?? new LayoutParams(c.LayoutParameters ?? GenerateDefaultLayoutParams());
				// as Android measures it, a 0-size weighted child of a layout not sized exactly wraps its content and takes no share
				bool wraps = lp.Weight > 0 && LpMain(lp) == 0 && MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Exactly;
				if (lp.Weight > 0 && mainExact && LpMain(lp) == 0 && !wraps) { totalWeight += lp.Weight; used += MainMargins(c); continue; }
				if (lp.Weight > 0 && !wraps) totalWeight += lp.Weight;
				int mainChildSpec = LpMain(lp) == ViewGroup.LayoutParams.MatchParent && MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Exactly
					? MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasureSpec.GetSize(mainSpec) - mainPad - used - MainMargins(c)), MeasureSpec.GetMode(mainSpec))
					: GetChildMeasureSpec(mainSpec, mainPad + used + MainMargins(c), wraps ? ViewGroup.LayoutParams.WrapContent : LpMain(lp));
				if (lp.Weight > 0 && MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Unspecified && LpMain(lp) == ViewGroup.LayoutParams.MatchParent)
					mainChildSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
				MeasureAlong(c, mainChildSpec);
				used += ChildMain(c) + MainMargins(c);
				cross = Math.Max(cross, ChildCross(c) + CrossMargins(c));
			}

			if (totalWeight > 0 && mainExact)
			{
				int available = MeasureSpec.GetSize(mainSpec) - mainPad;
				int remaining = available - used;
				float weightSum = WeightSum > 0 ? WeightSum : totalWeight;
				used = 0;
				foreach (var c in visible)
				{
					var lp = c.LayoutParameters as LayoutParams;
					if (lp == null || lp.Weight <= 0 || LpMain(lp) == 0 && MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Exactly)
					{
						used += ChildMain(c) + MainMargins(c);
						continue;
					}
					bool zero = LpMain(lp) == 0;
					int share = (int)(remaining * lp.Weight / weightSum);
					int size = Math.Max(0, (zero ? 0 : ChildMain(c)) + share);
					MeasureAlong(c, MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly));
					used += ChildMain(c) + MainMargins(c);
					cross = Math.Max(cross, ChildCross(c) + CrossMargins(c));
				}
			}

			int mainSize = ResolveSize(Math.Max(used + mainPad, vertical ? SuggestedMinimumHeight : SuggestedMinimumWidth), mainSpec);
			int crossSize = ResolveSize(Math.Max(cross + crossPad, vertical ? SuggestedMinimumWidth : SuggestedMinimumHeight), crossSpec);
			if (vertical) SetMeasuredDimension(crossSize, mainSize); else SetMeasuredDimension(mainSize, crossSize);

			// children matching the cross size of a wrap_content layout
			if (MeasureSpec.GetMode(crossSpec) != MeasureSpecMode.Exactly)
				foreach (var c in visible)
				{
					var lp = c.LayoutParameters;
					if (LpCross(lp) != ViewGroup.LayoutParams.MatchParent) continue;
					int crossChild = MeasureSpec.MakeMeasureSpec(Math.Max(0, crossSize - crossPad - CrossMargins(c)), MeasureSpecMode.Exactly);
					int mainChild = MeasureSpec.MakeMeasureSpec(ChildMain(c), MeasureSpecMode.Exactly);
					if (vertical) c.Measure(crossChild, mainChild); else c.Measure(mainChild, crossChild);
				}
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			bool vertical = Orientation == Orientation.Vertical;
			int width = r - l, height = b - t;
			var visible = Children.Where(c => c.Visibility != ViewStates.Gone).ToList();
			int total = visible.Sum(c => (vertical ? c.MeasuredHeight : c.MeasuredWidth) + GravityParser.Margin(c, !vertical, true) + GravityParser.Margin(c, !vertical, false));
			int pos;
			var mainGravity = vertical ? Gravity & GravityFlags.VerticalGravityMask : Gravity & GravityFlags.HorizontalGravityMask;
			if (vertical)
				pos = mainGravity == GravityFlags.Bottom ? height - PaddingBottom - total : mainGravity == GravityFlags.CenterVertical ? PaddingTop + (height - PaddingTop - PaddingBottom - total) / 2 : PaddingTop;
			else
				pos = mainGravity == GravityFlags.Right ? width - PaddingRight - total : mainGravity == GravityFlags.CenterHorizontal ? PaddingLeft + (width - PaddingLeft - PaddingRight - total) / 2 : PaddingLeft;
			foreach (var c in visible)
			{
				var lp = c.LayoutParameters as LayoutParams;
				var g = lp?.Gravity ?? GravityFlags.NoGravity;
				if (g == GravityFlags.NoGravity) g = Gravity;
				if (vertical)
				{
					int start = pos + GravityParser.Margin(c, false, true);
					var hg = (g & GravityFlags.HorizontalGravityMask) | GravityFlags.Top;
					GravityParser.Place(c, hg, PaddingLeft, start - GravityParser.Margin(c, false, true), width - PaddingRight, start + c.MeasuredHeight);
					pos = start + c.MeasuredHeight + GravityParser.Margin(c, false, false);
				}
				else
				{
					int start = pos + GravityParser.Margin(c, true, true);
					var vg = (g & GravityFlags.VerticalGravityMask) | GravityFlags.Left;
					GravityParser.Place(c, vg, start - GravityParser.Margin(c, true, true), PaddingTop, start + c.MeasuredWidth, height - PaddingBottom);
					pos = start + c.MeasuredWidth + GravityParser.Margin(c, true, false);
				}
			}
		}
	}

	public enum LayoutRules
	{
		LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
		AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15,
		AlignParentStart = 20, AlignParentEnd = 21,
	}

	/// <summary>Children overlap (as in a FrameLayout), placed by their alignParent/center rules.</summary>
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : this(context, null) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			if (attrs is LayoutAttributes a && a.Get("gravity") is string g) Gravity = GravityParser.Parse(g);
		}
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public GravityFlags Gravity { get; set; }
		public void SetGravity(GravityFlags gravity) { Gravity = gravity; RequestLayout(); }

		public new class LayoutParams : MarginLayoutParams
		{
			readonly HashSet<LayoutRules> _rules = new HashSet<LayoutRules>();
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams r) foreach (var x in r._rules) _rules.Add(x); }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				if (!(attrs is LayoutAttributes a)) return;
				void Rule(string name, LayoutRules rule) { if (a.Get(name) == "true") _rules.Add(rule); }
				Rule("layout_alignParentLeft", LayoutRules.AlignParentLeft);
				Rule("layout_alignParentStart", LayoutRules.AlignParentLeft);
				Rule("layout_alignParentTop", LayoutRules.AlignParentTop);
				Rule("layout_alignParentRight", LayoutRules.AlignParentRight);
				Rule("layout_alignParentEnd", LayoutRules.AlignParentRight);
				Rule("layout_alignParentBottom", LayoutRules.AlignParentBottom);
				Rule("layout_centerInParent", LayoutRules.CenterInParent);
				Rule("layout_centerHorizontal", LayoutRules.CenterHorizontal);
				Rule("layout_centerVertical", LayoutRules.CenterVertical);
			}
			/// <summary>
			/// AlignParentStart and AlignParentEnd are stored as AlignParentLeft and
			/// AlignParentRight, so a right-to-left layout direction is ignored, unlike Android,
			/// which resolves start and end by layout direction.
			/// </summary>
			public void AddRule(LayoutRules verb) => _rules.Add(verb == LayoutRules.AlignParentStart ? LayoutRules.AlignParentLeft : verb == LayoutRules.AlignParentEnd ? LayoutRules.AlignParentRight : verb);
			/// <summary>
			/// The subject is ignored, unlike Android, which uses it as the id of the sibling that
			/// a rule such as Below or LeftOf refers to.
			/// </summary>
			public void AddRule(LayoutRules verb, int subject) => AddRule(verb);
			public void RemoveRule(LayoutRules verb) => _rules.Remove(verb);
			internal bool Has(LayoutRules r) => _rules.Contains(r);
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int w = 0, h = 0;
			foreach (var c in Children.Where(c => c.Visibility != ViewStates.Gone))
			{
				MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
				w = Math.Max(w, c.MeasuredWidth + GravityParser.Margin(c, true, true) + GravityParser.Margin(c, true, false));
				h = Math.Max(h, c.MeasuredHeight + GravityParser.Margin(c, false, true) + GravityParser.Margin(c, false, false));
			}
			SetMeasuredDimension(ResolveSize(Math.Max(w + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize(Math.Max(h + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
		}

		/// <summary>
		/// Only the center and alignParent rules move a child here, unlike Android, which also
		/// places children beside one another by Below, Above, LeftOf, RightOf and the align rules.
		/// Sibling rules are stored but ignored, so such children overlap. A child with both
		/// AlignParentLeft and AlignParentRight keeps its measured width at the left edge, because
		/// the left rule is applied last. Android would stretch it between both edges.
		/// </summary>
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			foreach (var c in Children.Where(c => c.Visibility != ViewStates.Gone))
			{
				var lp = c.LayoutParameters as LayoutParams;
				GravityFlags g = Gravity == 0 ? GravityFlags.Top | GravityFlags.Left : Gravity;
				if (lp != null)
				{
					if (lp.Has(LayoutRules.CenterInParent)) g = GravityFlags.Center;
					if (lp.Has(LayoutRules.CenterHorizontal)) g = (g & ~GravityFlags.HorizontalGravityMask) | GravityFlags.CenterHorizontal;
					if (lp.Has(LayoutRules.CenterVertical)) g = (g & ~GravityFlags.VerticalGravityMask) | GravityFlags.CenterVertical;
					if (lp.Has(LayoutRules.AlignParentRight)) g = (g & ~GravityFlags.HorizontalGravityMask) | GravityFlags.Right;
					if (lp.Has(LayoutRules.AlignParentLeft)) g = (g & ~GravityFlags.HorizontalGravityMask) | GravityFlags.Left;
					if (lp.Has(LayoutRules.AlignParentBottom)) g = (g & ~GravityFlags.VerticalGravityMask) | GravityFlags.Bottom;
					if (lp.Has(LayoutRules.AlignParentTop)) g = (g & ~GravityFlags.VerticalGravityMask) | GravityFlags.Top;
				}
				GravityParser.Place(c, g, PaddingLeft, PaddingTop, right - left - PaddingRight, bottom - top - PaddingBottom);
			}
		}
	}

	/// <summary>A frame whose single child may be taller (or wider) than it; scrolling moves the content.</summary>
	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : this(context, null) { }
		public ScrollView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		protected virtual bool Horizontal => false;

		protected override void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
		{
			var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
			int ml = GravityParser.Margin(child, true, true) + GravityParser.Margin(child, true, false);
			int mv = GravityParser.Margin(child, false, true) + GravityParser.Margin(child, false, false);
			int w = Horizontal ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + ml, lp.Width);
			int h = Horizontal ? GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + mv, lp.Height) : MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
			child.Measure(w, h);
		}

		/// <summary>
		/// The scroll happens at once, with no animation, unlike Android, which animates the move.
		/// </summary>
		public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
		/// <summary>
		/// This FullScroll moves no focus, unlike Android, which also focuses the first or last
		/// view in the newly visible area. Only Down and Right scroll to the end. Up, Left and
		/// every other direction scroll to 0,0 on both axes.
		/// </summary>
		public bool FullScroll(FocusSearchDirection direction)
		{
			var c = GetChildAt(0);
			if (c == null) return false;
			if (direction == FocusSearchDirection.Down) ScrollTo(ScrollX, Math.Max(0, c.Height - Height));
			else if (direction == FocusSearchDirection.Right) ScrollTo(Math.Max(0, c.Width - Width), ScrollY);
			else ScrollTo(0, 0);
			return true;
		}
	}

	/// <summary>
	/// This class derives from ScrollView, whereas Android's HorizontalScrollView derives from
	/// FrameLayout. A type check for ScrollView therefore also matches it here, and it inherits
	/// SmoothScrollTo and FullScroll from ScrollView.
	/// </summary>
	public class HorizontalScrollView : ScrollView
	{
		public HorizontalScrollView(Context context) : this(context, null) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		protected override bool Horizontal => true;
	}
}

namespace Android.Views
{
	public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }
}
