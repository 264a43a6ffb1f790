/*
 * Rebuilds an Android Path as a closed polygon through the given points, in list order.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Platform.Helpers;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace Galdaria.Common.Platform.Graphics
{
    public class PathFromPointsHelper
    {
        /// <summary>
        /// Clears the path, moves to the first point, draws lines to the rest and closes back to
        /// the first. An empty list throws from First.
        /// </summary>
        public static void UpdatePath(Path polygon, List<PointF> points)
        {
            polygon.Reset();
            var first = points.First();
            polygon.MoveTo(first.X, first.Y);

            for (int i = 1; i < points.Count; i++)
            {
                var point = points[i];
                polygon.LineTo(point.X, point.Y);
            }

            polygon.Close();
        }
    }
}
