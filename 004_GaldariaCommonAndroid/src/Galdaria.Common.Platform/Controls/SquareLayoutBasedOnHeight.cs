using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Galdaria.Common.Platform.Controls
{
    /// <summary>
    /// A layout whose width follows its height (width = height * Aspect; a square by default), drawing its CanvasDrawer.
    /// Without a height to follow (unspecified), the height comes from the width.
    /// </summary>
    public class SquareLayoutBasedOnHeight : CanvasDrawableLinearViewGroup
    {
        /// <summary>Width divided by height.</summary>
        public float Aspect { get; set; } = 1f;

        public SquareLayoutBasedOnHeight() : this(Application.Context)
        {
        }

        public SquareLayoutBasedOnHeight(Context context) : base(context)
        {
        }

        public SquareLayoutBasedOnHeight(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected SquareLayoutBasedOnHeight(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            FollowHeight(ref widthMeasureSpec, ref heightMeasureSpec, Aspect);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        /// <summary>Exact specs whose width is the height * aspect (the height from the width when unspecified).</summary>
        public static void FollowHeight(ref int widthMeasureSpec, ref int heightMeasureSpec, float aspect)
        {
            var height = MeasureSpec.GetSize(heightMeasureSpec);
            if (MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified)
                height = (int)(MeasureSpec.GetSize(widthMeasureSpec) / aspect);
            var width = (int)(height * aspect);

            widthMeasureSpec = MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly);
            heightMeasureSpec = MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly);
        }
    }
}
