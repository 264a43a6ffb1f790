/*
 * Pairs a brush provider with its origin for protobuf serialization, as fields 1 and 2.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Brushes;

namespace Phototastic.Common.CollageModel.CollageState.Collage
{
    [ProtoContract]
    public class UserBrush
    {
        [ProtoMember(1)]
        public IBrushProvider Brush { get; set; }
        [ProtoMember(2)]
        public UserBrushOrigin Origin { get; set; }
    }
}
