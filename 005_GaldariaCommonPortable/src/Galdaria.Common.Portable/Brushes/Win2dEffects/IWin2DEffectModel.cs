/*
 * Protobuf-serializable base for the three listed effect models, each of which exposes a Reset
 * operation.
 */
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Win2dEffects
{
    [ProtoContract]
    [ProtoInclude(101, typeof(RangeEffectModel))]
    [ProtoInclude(102, typeof(TintEffectModel))]
    [ProtoInclude(103, typeof(WrapEffectModel))]
    public interface IWin2DEffectModel
    {
        void Reset();
    }
}
