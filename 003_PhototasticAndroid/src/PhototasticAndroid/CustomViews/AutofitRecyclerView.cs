/*
 * A RecyclerView with a GridLayoutManager whose column count is recomputed after each measure from
 * the measured width and the android:columnWidth attribute.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;

namespace PhototasticAndroid.CustomViews
{
    /// <summary>
    /// A RecyclerView laid out as a grid with as many columns as fit its width, each at least android:columnWidth wide.
    /// </summary>
    public class AutofitRecyclerView : RecyclerView
    {
        private readonly GridLayoutManager _layoutManager;
        private readonly int _columnWidth;

        public AutofitRecyclerView(Context context) : this(context, null)
        {
        }

        public AutofitRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Without attributes, as when built from code, _columnWidth stays 0, so the grid keeps
            // its single column.
            if (attrs != null)
            {
                var array = context.ObtainStyledAttributes(attrs, new[] { Android.Resource.Attribute.ColumnWidth });
                // The default of -1 for a missing attribute, like 0, turns the column fitting off
                // in OnMeasure.
                _columnWidth = array.GetDimensionPixelSize(0, -1);
                array.Recycle();
            }

            _layoutManager = new GridLayoutManager(context, 1);
            SetLayoutManager(_layoutManager);
        }

        /// <summary>
        /// This constructor leaves _columnWidth at 0, so OnMeasure skips the span update.
        /// </summary>
        protected AutofitRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthSpec, int heightSpec)
        {
            base.OnMeasure(widthSpec, heightSpec);
            if (_columnWidth > 0)
            {
                // Integer division drops a partial column: a width of 1080 px with 300 px columns
                // gives 3; a width under one column gives 0, which Max raises to 1.
                _layoutManager.SpanCount = Math.Max(1, MeasuredWidth / _columnWidth);
            }
        }
    }
}
