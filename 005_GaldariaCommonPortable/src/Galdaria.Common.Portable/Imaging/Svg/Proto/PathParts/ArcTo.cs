/*
 * Holds a protobuf-serialized arc segment that ends at Position. Points and Rotate see only that
 * end point, while Transform also remaps Size.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts
{
    [ProtoContract()]
    public class ArcTo : IPathPart
    {
        [ProtoMember(1)]
        public PointF Size { get; set; }
        [ProtoMember(2)]
        public float XAxisRotation { get; set; }
        [ProtoMember(3)]
        public bool IsLargeArc { get; set; }
        [ProtoMember(4)]
        public bool IsCounterClockwise { get; set; }
        [ProtoMember(5)]
        public PointF Position { get; set; }


        /// <summary>
        /// The setter reads only value[0], so it needs at least one element.
        /// </summary>
        public PointF[] Points
        {
            get
            {
                return new[] { Position };
            }
            set
            {
                Position = value[0];
            }
        }

        public void Transform(ref Matrix matrix)
        {
            Position = Vector2.TransformCoordinate(Position, matrix);
            // Size is mapped as a vector: the transformed origin is subtracted, which cancels
            // translation. With translation (10,5) and scale 2, Size (3,4) becomes (16,13)-(10,5)
            // = (6,8).
            var origin = Vector2.TransformCoordinate(new PointF(0, 0), matrix);
            var transformedSize = Vector2.TransformCoordinate(Size, matrix);
            Size = new PointF(transformedSize.X - origin.X, transformedSize.Y - origin.Y);
        }

        public void Rotate(float angleInRad, PointF center)
        {
            // Size and XAxisRotation stay unchanged.
            Position =Trigonometry.RotatePoint(Position, center, angleInRad);
        }
    }
}
