/*
 * Linear gradient that adds start and end points. Its tags 1 and 2 live in the subtype's own
 * message, so they do not clash with the base tags.
 */
using Galdaria.Common.Portable.Geometry;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Color
{
	[ProtoContract()]
    public class SerializableLinearGradientBrush : SerializableGradientBrush
    {
        [ProtoMember(1)]
        public PointF StartPoint { get; set; }
        [ProtoMember(2)]
        public PointF EndPoint { get; set; }

        public SerializableLinearGradientBrush() { }
	}
}
