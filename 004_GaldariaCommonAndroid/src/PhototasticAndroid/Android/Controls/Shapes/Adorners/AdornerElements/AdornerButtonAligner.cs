using System.Drawing;
using Android.Views;
using Galdaria.Common.Platform.Helpers;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using PhototasticAndroid.Extensions;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements
{
    public class AdornerButtonAligner
    {
        public static AdornerButtonAligner TopLeftAligner = new AdornerButtonAligner(GravityFlags.Left | GravityFlags.Top);
        public static AdornerButtonAligner TopRightAligner = new AdornerButtonAligner(GravityFlags.Right | GravityFlags.Top);
        public static AdornerButtonAligner BottomRightAligner = new AdornerButtonAligner(GravityFlags.Right | GravityFlags.Bottom);
        /// <summary>
        /// Alignment - horizontal and vertical combination is expected (f. ex Gravity.Left|Gravity.Top)
        /// </summary>
        private GravityFlags Gravity { get; }

        /// <summary>
        /// Constructs new instance of AdornerButtonAligner class
        /// </summary>
        /// <param name="gravity">Alignment - horizontal and vertical combination is expected (f. ex Gravity.Left|Gravity.Top)</param>
        public AdornerButtonAligner(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        /// <summary>
        /// Gets the relative position of the button
        /// </summary>
        public PointF GetPosition(IContainedShapeWithState adornedElement)
        {
            // Left picks the shape's local x of 0 and anything else its right edge; Top picks y of
            // 0 and anything else its bottom edge.
            var width = Gravity.HasFlag(GravityFlags.Left) ? 0 : adornedElement.Width;
            var height = Gravity.HasFlag(GravityFlags.Top) ? 0 : adornedElement.Height;

            var pnts = new float[] {width, height};
            // Maps the local corner through the view matrix into the parent's coordinates, so the
            // anchor follows the shape's rotation and scale.
            adornedElement.GetView().Matrix.MapPoints(pnts);

            var spaceBetween = 10;
            // Moves the button 10 units outward along the parent axes, e.g. a top-left corner at
            // (100, 50) gives (90, 40).
            pnts[0] += Gravity.HasFlag(GravityFlags.Left) ? -spaceBetween : spaceBetween;
            pnts[1] += Gravity.HasFlag(GravityFlags.Top) ? -spaceBetween : spaceBetween;

            return new PointF(pnts[0], pnts[1]);
        }

        public void AlignButtonToAdornedShape(IContainedShapeWithState adornedElement, AdornerButtonView adorner)
        {
            var coordinates = GetPosition(adornedElement);

            var view = adorner.Control as View;

            if (view == null)
                return;

            // Translation places the view's top-left corner, so half the size is subtracted to
            // center the button on the anchor.
            view.TranslationX = coordinates.X - view.Width / 2f; // pivot points are top left corner
            view.TranslationY = coordinates.Y - view.Height / 2f; // pivot points are top left corner
            // A high Z draws the button above sibling views with lower elevation.
            view.SetZ(70000);
        }
    }
}
