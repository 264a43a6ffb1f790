/*
 * Holds a quadratic Bézier segment as two protobuf-serialized points, which ApplyPath passes to
 * quadTo in the order P1, P2. Transform and Rotate map both points alike.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts
{
    [ProtoContract()]
    public class QuadraticBezier : IPathPart
    {
        [ProtoMember(1)]
        public PointF P1 { get; set; }
        [ProtoMember(2)]
        public PointF P2 { get; set; }


        public void Transform(ref Matrix matrix)
        {
            P1 = Vector2.TransformCoordinate(P1, matrix);
            P2 = Vector2.TransformCoordinate(P2, matrix);
        }

        /// <summary>
        /// Points lists P1 then P2. The setter needs at least two elements and ignores the rest.
        /// </summary>
        public PointF[] Points
        {
            get
            {
                return new[] { P1, P2 };
            }
            set
            {
                P1 = value[0];
                P2 = value[1];
            }
        }

        public void Rotate(float angleInRad, PointF center)
        {
            P1 = Trigonometry.RotatePoint(P1, center, angleInRad);
            P2 = Trigonometry.RotatePoint(P2, center, angleInRad);
        }
    }
}
