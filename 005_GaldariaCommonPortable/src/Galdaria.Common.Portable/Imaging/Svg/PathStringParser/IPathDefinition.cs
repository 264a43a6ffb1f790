/*
 * Receives a path as a sequence of figures: each one starts with BeginFigure at a point, adds
 * line, cubic, quadratic and arc segments given only by their control and end points, and finishes
 * with EndFigure stating whether it closes; isEmpty reports whether anything has been added.
 */
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging.Svg.PathStringParser
{
    /// <summary>
    /// a simpler and more limited variation of IGeometrySink
    /// </summary>
    public interface IPathDefinition
    {
        void BeginFigure(float x, float y);
        bool isEmpty { get; }
        void lineTo(float x, float y);
        void cubicTo(float x1, float y1, float x2, float y2, float x3, float y3);
        void quadTo(float x1, float y1, float x2, float y2);
        void arcTo(float rx, float ry, float xAxisRotation, bool largeArcFlag, bool sweepFlag, float x, float y);
        void EndFigure(bool isClosed);
    }
}
