/*
 * Pairs a color with an offset along a gradient. The parameterless constructor lets protobuf-net
 * create an instance and then fill both members.
 */
using Galdaria.Common.Portable.Media;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Color
{
    [ProtoContract()]
    public class SerializableGradientStop
    {
        [ProtoMember(1)]
        public Media.Color Color { get; set; }
        [ProtoMember(2)]
        public double Offset { get; set; }

        public SerializableGradientStop()
        {
        }

        public SerializableGradientStop(Media.Color color, double offset)
        {
            Color = color;
            Offset = offset;
        }
    }
}
