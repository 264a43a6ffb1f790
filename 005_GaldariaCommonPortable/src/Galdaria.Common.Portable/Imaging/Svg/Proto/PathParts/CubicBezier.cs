/*
 * Holds a cubic Bézier segment as three protobuf-serialized points, which ApplyPath passes to
 * cubicTo in the order P1, P2, P3. Transform and Rotate map each of the three the same way.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts
{
    [ProtoContract()]
    public class CubicBezier : IPathPart
    {
        [ProtoMember(1)]
        public PointF P1 { get; set; }
        [ProtoMember(2)]
        public PointF P2 { get; set; }
        [ProtoMember(3)]
        public PointF P3 { get; set; }


        /// <summary>
        /// Points returns P1, P2, P3 in that order. The setter reads indices 0 to 2, so it needs at
        /// least three elements and ignores any extra.
        /// </summary>
        public PointF[] Points
        {
            get
            {
                return new[] { P1, P2, P3 };
            }
            set
            {
                P1 = value[0];
                P2 = value[1];
                P3 = value[2];
            }
        }

        public void Transform(ref Matrix matrix)
        {
            P1 = Vector2.TransformCoordinate(P1, matrix);
            P2 = Vector2.TransformCoordinate(P2, matrix);
            P3 = Vector2.TransformCoordinate(P3, matrix);
        }

        public void Rotate(float angleInRad, PointF center)
        {
            P1 = Trigonometry.RotatePoint(P1, center, angleInRad);
            P2 = Trigonometry.RotatePoint(P2, center, angleInRad);
            P3 = Trigonometry.RotatePoint(P3, center, angleInRad);
        }
    }
}
