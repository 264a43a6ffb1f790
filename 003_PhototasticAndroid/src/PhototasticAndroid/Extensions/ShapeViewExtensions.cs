using Android.Views;
using Phototastic.Common.CollageControls;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Extensions
{
    public static class ShapeViewExtensions
    {
        /// <summary>
        /// The Android view that shows the shape (its control), or null.
        /// </summary>
        public static View GetView(this IShape shape)
        {
            return shape?.GetControlProvider()?.Control as View;
        }

        /// <summary>
        /// The center of the shape's view, moved, scaled and rotated, in the coordinates of the view's parent
        /// (the collage, where the adorner buttons are too).
        /// </summary>
        public static PointF GetCenter(this IShape shape)
        {
            var view = shape.GetView();
            if (view == null)
                return default(PointF);

            var center = new[] { view.Width / 2f, view.Height / 2f };
            view.Matrix.MapPoints(center);
            return new PointF(center[0] + view.Left, center[1] + view.Top);
        }
    }
}
