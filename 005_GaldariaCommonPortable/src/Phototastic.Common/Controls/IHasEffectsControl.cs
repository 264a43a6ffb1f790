/*
 * Lets a control expose its effects control through one read-only property.
 */
using Galdaria.Common.Portable.Brushes.Win2dEffects;

namespace Phototastic.Common.Controls
{
    public interface IHasEffectsControl
    {
        IWin2DEffectsControl EffectsControl { get; }
    }
}
