using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Win2dEffects
{
    /// <summary>
    /// Multiplies the brush's colours by <see cref="Color"/>; white leaves them unchanged.
    /// </summary>
    [ProtoContract]
    public class TintEffectModel : IWin2DEffectModel
    {
        [ProtoMember(1, IsRequired = true)]
        public Media.Color Color { get; set; } = Media.Color.White;

        public void Reset()
        {
            Color = Media.Color.White;
        }
    }
}
