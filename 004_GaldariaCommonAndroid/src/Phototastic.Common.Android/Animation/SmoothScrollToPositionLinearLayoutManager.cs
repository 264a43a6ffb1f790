/*
 * Replaces the RecyclerView's smooth scroll with a scroller whose speed is set per inch of screen,
 * so scrolling to a row takes the same time per inch on any display density.
 */
using Android.Content;
using Android.Util;
using AndroidX.RecyclerView.Widget;

namespace Phototastic.Common.Android.Animation
{
    /// <summary>A LinearLayoutManager whose SmoothScrollToPosition glides slowly enough to be followed (the menu rows).</summary>
    public class SmoothScrollToPositionLinearLayoutManager : LinearLayoutManager
    {
        private const float MillisecondsPerInch = 150f;

        public SmoothScrollToPositionLinearLayoutManager(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
        }

        public override void SmoothScrollToPosition(RecyclerView recyclerView, RecyclerView.State state, int position)
        {
            StartSmoothScroll(new SlowSmoothScroller(recyclerView.Context) { TargetPosition = position });
        }

        private class SlowSmoothScroller : LinearSmoothScroller
        {
            public SlowSmoothScroller(Context context) : base(context)
            {
            }

            protected override float CalculateSpeedPerPixel(DisplayMetrics displayMetrics)
            {
                // Milliseconds per pixel, derived from the density: at 480 dpi this is 150 / 480 =
                // 0.3125 ms per pixel, so one inch always takes 150 ms.
                return MillisecondsPerInch / (float)displayMetrics.DensityDpi;
            }
        }
    }
}
