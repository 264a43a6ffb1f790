/*
 * A SkiaSharp canvas view held at a fixed pixel size set through SetSize, using the same pattern
 * as FixedSizeLayout. The size is stored, pushed into FrameLayout layout params, applied as the
 * measured dimension, and imposed again at the end of every measure pass regardless of what the
 * parent asked for.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using SkiaSharp.Views.Android;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;

namespace Galdaria.Common.Platform.Controls
{
    public class FixedSizeSkCanvas : SKCanvasView,ILoggable
    {
        public int ViewWidth { get; private set; }
        public int ViewHeight { get; private set; }

        public FixedSizeSkCanvas() : this(Android.App.Application.Context) { }

        public FixedSizeSkCanvas(Context ctx) : base(ctx)
        {
        }

        public void SetSize(int pixelWidth, int pixelHeight)
        {
            ViewWidth = pixelWidth;
            ViewHeight = pixelHeight;
            LayoutParameters = new FrameLayout.LayoutParams(ViewWidth, ViewHeight);
            SetMeasuredDimension();
            RequestLayout();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = MeasureSpec.MakeMeasureSpec(ViewWidth, MeasureSpecMode.Exactly);
            var height = MeasureSpec.MakeMeasureSpec(ViewHeight, MeasureSpecMode.Exactly);
            base.OnMeasure(height, width);
            // Runs after the base measure, so whatever the base computed is replaced by the stored
            // size.
            SetMeasuredDimension();
        }

        void SetMeasuredDimension()
        {
            SetMeasuredDimension(ViewWidth, ViewHeight);
        }


    }
}
