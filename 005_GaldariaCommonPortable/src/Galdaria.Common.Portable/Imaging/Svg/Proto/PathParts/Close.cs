/*
 * Ends a figure and has no points, so Transform, Rotate and the Points setter do nothing, and
 * Points is always empty.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts
{
    [ProtoContract()]
    public class Close : IPathPart
    {
        public void Transform(ref Matrix matrix)
        {
        }

        public PointF[] Points { get => new PointF[0]; set { } }

        public void Rotate(float angleInRad, PointF center)
        {
        }
    }
}
