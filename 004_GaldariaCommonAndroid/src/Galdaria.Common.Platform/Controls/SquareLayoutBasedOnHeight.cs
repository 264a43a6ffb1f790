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
            var height = MeasureSpec.GetSize(heightMeasureSpec);
            if (MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified)
                height = (int)(MeasureSpec.GetSize(widthMeasureSpec) / Aspect);
            var width = (int)(height * Aspect);

            base.OnMeasure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
        }
    }
}
