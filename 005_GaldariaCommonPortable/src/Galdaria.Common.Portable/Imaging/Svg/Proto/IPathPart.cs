/*
 * One serializable path segment (move, line, cubic or quadratic curve, close or arc) that holds
 * its points and can transform them by a matrix or rotate them by an angle in radians about a
 * center.
 */
using Galdaria.Common.Portable.Geometry;

using ProtoBuf;

using Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto
{
    [ProtoContract]
    [ProtoInclude(101, typeof(MoveTo))]
    [ProtoInclude(102, typeof(LineTo))]
    [ProtoInclude(103, typeof(CubicBezier))]
    [ProtoInclude(104, typeof(QuadraticBezier))]
    [ProtoInclude(105, typeof(Close))]
    [ProtoInclude(106, typeof(ArcTo))]
    public interface IPathPart
    {
        void Transform(ref Matrix matrix);

        PointF[] Points { get; set; }

        void Rotate(float angleInRad, PointF center);
    }
}
