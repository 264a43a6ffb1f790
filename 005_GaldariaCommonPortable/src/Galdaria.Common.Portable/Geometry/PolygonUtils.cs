/*
 * Computes a polygon's centroid with the shoelace sum of cross products over each edge, joining
 * the last point back to the first.
 */
using System;

namespace Galdaria.Common.Portable.Geometry
{
    public class PolygonUtils
    {
        public PointF[] Points { get; }

        public PolygonUtils(PointF[] points)
        {
            Points = points;
        }

        /// <summary>
        /// The centre of mass of the closed polygon, or null when it has no area.
        /// </summary>
        public PointF? GetCentroid()
        {
            double area = 0, cx = 0, cy = 0;
            for (var i = 0; i < Points.Length; i++)
            {
                var p = Points[i];
                var q = Points[(i + 1) % Points.Length];
                // Example: the square (0,0),(2,0),(2,2),(0,2) sums to area 8, halved to 4, and cx
                // = cy = 24, so 24/(6*4) gives (1,1). Reversed point order flips the sign of both
                // sums, so the result stays the same.
                var cross = (double)p.X * q.Y - (double)q.X * p.Y;
                area += cross;
                cx += (p.X + q.X) * cross;
                cy += (p.Y + q.Y) * cross;
            }

            // Empty arrays, one or two points, and collinear points all sum to about zero and give
            // null.
            if (Math.Abs(area) < 1e-9)
            {
                return null;
            }

            area *= 0.5;
            return new PointF(cx / (6 * area), cy / (6 * area));
        }
    }
}
