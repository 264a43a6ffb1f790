using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Win2dEffects
{
    /// <summary>
    /// A saved effect kind that carries no settings of its own; kept so that saved brushes that list it still load.
    /// </summary>
    [ProtoContract]
    public class RangeEffectModel : IWin2DEffectModel
    {
        public void Reset()
        {
            // no settings to reset
        }
    }
}
