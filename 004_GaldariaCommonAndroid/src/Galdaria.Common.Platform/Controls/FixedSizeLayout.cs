/*
 * A FrameLayout pinned to a pixel size chosen through SetSize. The size is stored, written into
 * FrameLayout layout params and applied as the measured dimension, and every later measure pass
 * ignores the parent's constraints and forces that exact size. Because the class is INotLoggable,
 * its LogInfo calls resolve to the empty overloads and log nothing.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;

namespace Galdaria.Common.Platform.Controls
{
    public class FixedSizeLayout:FrameLayout,INotLoggable
    {
        public int ViewWidth { get; private set; }
        public int ViewHeight { get; private set; }

        public FixedSizeLayout() : this(Android.App.Application.Context) { }

        public FixedSizeLayout(Context ctx) : base(ctx)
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
            // Parent specs are replaced with Exactly specs, so after SetSize(300, 200) FrameLayout
            // measures its children against 300x200 whatever the parent offered.
            var width = MeasureSpec.MakeMeasureSpec(ViewWidth, MeasureSpecMode.Exactly);
            var height = MeasureSpec.MakeMeasureSpec(ViewHeight, MeasureSpecMode.Exactly);
            base.OnMeasure(width, height);
            SetMeasuredDimension();
            this.LogInfo($"OnMeasure {ViewWidth},{ViewHeight} {widthMeasureSpec},{heightMeasureSpec}");
        }

        void SetMeasuredDimension()
        {
            this.LogInfo($"SetMeasuredDimension {ViewWidth},{ViewHeight}");
            SetMeasuredDimension(ViewWidth, ViewHeight);
        }


    }
}
