/*
 * Converts between dp and pixels using the display density of the application context.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Platform.Helpers
{
    public static class DisplayUnitsHelper
    {
        /// <summary>
        /// Read once at type initialization, so later density changes are not picked up here.
        /// </summary>
        public static float OneDpInPixels { get; } = Application.Context.Resources.DisplayMetrics.Density;

        public static int DpToIntPixels(this float value)
        {
            return (int)DpToPixels(value);
        }

        /// <summary>
        /// Adding 0.5 makes the truncation in DpToIntPixels round to nearest. At density 1.5, 5 dp
        /// gives 7.5 + 0.5 = 8.
        /// </summary>
        public static float DpToPixels(float value)
        {
            // to pixels method from google (adding 0.5 at the end)
            return OneDpInPixels * value + 0.5f;
        }

        public static float PixelsToDp(float value)
        {
            return value / OneDpInPixels;
        }

        /// <summary>
        /// Converts the dp size back to pixels, so each axis includes the 0.5 rounding offset.
        /// </summary>
        public static PointF ScreenSizeInPix(Context ctx)
        {
            var size = ScreeSizeInDp(ctx);
            return new PointF(DpToPixels(size.X), DpToPixels(size.Y));
        }

        public static PointF ScreeSizeInDp(Context context)
        {
            var density = context.Resources.DisplayMetrics;
            var dpHeight = density.HeightPixels / density.Density;
            var dpWidth = density.WidthPixels / density.Density;

            return new PointF(dpWidth, dpHeight);
        }
    }
}
