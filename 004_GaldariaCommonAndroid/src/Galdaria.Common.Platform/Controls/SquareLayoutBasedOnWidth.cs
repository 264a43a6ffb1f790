/*
 * Forces a square size: the linear view group is always measured with its incoming width as the
 * exact size on both axes, so the height it is offered is ignored.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Galdaria.Common.Platform.Controls
{
    /// <summary>A square layout as high as it is wide, drawing its CanvasDrawer (grid cells of template thumbnails).</summary>
    public class SquareLayoutBasedOnWidth : CanvasDrawableLinearViewGroup
    {
        /// <summary>
        /// Uses the application context when no context is given.
        /// </summary>
        public SquareLayoutBasedOnWidth() : this(Application.Context)
        {
        }

        public SquareLayoutBasedOnWidth(Context context) : base(context)
        {
        }

        public SquareLayoutBasedOnWidth(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected SquareLayoutBasedOnWidth(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The width spec's mode is dropped and its size reused for both axes: a width spec
            // AT_MOST 300 with any height spec becomes EXACTLY 300 by EXACTLY 300.
            var size = MeasureSpec.MakeMeasureSpec(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpecMode.Exactly);
            base.OnMeasure(size, size);
        }
    }
}
