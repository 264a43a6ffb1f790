using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Win2dEffects
{
    /// <summary>
    /// Blurs the brush; <see cref="Value"/> is the blur amount, 0 means no blur.
    /// </summary>
    [ProtoContract]
    public class GaussianBlurEffectModel : IWin2DEffectModel
    {
        [ProtoMember(1)]
        public float Value { get; set; }

        public void Reset()
        {
            Value = 0;
        }
    }
}
