using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Win2dEffects
{
    /// <summary>
    /// Marks a brush whose image repeats (wraps) beyond its bounds; its presence is the whole setting.
    /// </summary>
    [ProtoContract]
    public class WrapEffectModel : IWin2DEffectModel
    {
        public void Reset()
        {
            // wrapping is switched by adding or removing the model (SerializableBrushWithEffect.Wrap), nothing else to reset
        }
    }
}
