/*
 * Builds single-path polygon models from a point list. The first point becomes a MoveTo, each
 * later one a LineTo, and a Close ends the figure. The model-level method wraps that path and sets
 * Width and Height to the largest X and Y.
 */
using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto
{
    public class SvgModelHelper
    {
        public static SvgModel GetModelFromPoints(List<PointF> points)
        {
            var path = GetPolygonPathModelFromPoints(points);
            return new SvgModel()
            {
                Width = points.Max(p => p.X),
                Height = points.Max(p => p.Y),
                Paths = new List<SvgPathModel>()
                {
                    path
                }
            };
        }

        /// <summary>
        /// An empty list throws at points[0]; a single point gives just MoveTo and Close.
        /// </summary>
        public static SvgPathModel GetPolygonPathModelFromPoints(List<PointF> points)
        {
            var parts = new List<IPathPart>() { new MoveTo() { To = new PointF(points[0].X, points[0].Y) } };
            for (int i = 1; i < points.Count; i++)
            {
                parts.Add(new LineTo() { To = new PointF(points[i].X, points[i].Y) });
            }
            parts.Add(new Close());

            return new SvgPathModel()
            {
                PathParts = parts
            };
        }
    }
}
