/*
 * Turns each path-building call into a part object appended to Paths in call order, so the list
 * mirrors the sequence of figure starts, segments and closes it was given.
 */
using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts;
using Galdaria.Common.Portable.Imaging.Svg.PathStringParser;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto
{
    public class PathPartProtoCreator : IPathDefinition
    {
        public List<IPathPart> Paths { get; private set; }

        /// <summary>
        /// True until a builder call adds a part; an EndFigure with isClosed false adds nothing, so
        /// it leaves this unchanged.
        /// </summary>
        public bool isEmpty
        {
            get { return !Paths.Any(); }
        }

        public PathPartProtoCreator()
        {
            Paths = new List<IPathPart>();
        }

        public void BeginFigure(float x, float y)
        {
            Paths.Add(new MoveTo() { To = new PointF(x, y) });
        }

        public void lineTo(float x, float y)
        {
            Paths.Add(new LineTo() { To = new PointF(x, y) });
        }

        /// <summary>
        /// Only the two control points and the end point are kept; no start point is stored, so the
        /// curve depends on the part before it in Paths.
        /// </summary>
        public void cubicTo(float x1, float y1, float x2, float y2, float x3, float y3)
        {
            Paths.Add(new CubicBezier() { P1 = new PointF(x1, y1), P2 = new PointF(x2, y2), P3 = new PointF(x3, y3) });
        }

        public void quadTo(float x1, float y1, float x2, float y2)
        {
            Paths.Add(new QuadraticBezier() { P1 = new PointF(x1, y1), P2 = new PointF(x2, y2) });
        }

        /// <summary>
        /// The radii are packed into Size as a point, and sweepFlag is stored unchanged as
        /// IsCounterClockwise.
        /// </summary>
        public void arcTo(float rx, float ry, float xAxisRotation, bool largeArcFlag, bool sweepFlag, float x, float y)
        {
            Paths.Add(new ArcTo() {Size = new PointF(rx, ry), XAxisRotation = xAxisRotation, IsLargeArc = largeArcFlag, IsCounterClockwise = sweepFlag, Position = new PointF(x,y) });
        }

        public void EndFigure(bool isClosed)
        {
            if (isClosed)
                Paths.Add(new Close());
        }
    }
}
