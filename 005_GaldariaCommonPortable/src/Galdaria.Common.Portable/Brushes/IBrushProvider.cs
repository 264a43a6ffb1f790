using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes
{
    /// <summary>
    /// Root of the serializable brushes: colours, gradients, images, SVGs and brushes with effects.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(101, typeof(SerializableSolidColorBrush))]
    [ProtoInclude(103, typeof(SerializableGradientBrush))]
    [ProtoInclude(104, typeof(IImageBrushProvider))]
    [ProtoInclude(105, typeof(SerializableBrushWithEffect))]
    [ProtoInclude(107, typeof(SvgBrushProvider))]
    public interface IBrushProvider
    {
    }
}
