/*
 * Pairs a shape's shadow settings with its shadow control.
 */
using Phototastic.Common.CollageControls;
using Phototastic.Common.Controls;

namespace Phototastic.Common.CollageControls
{
    public interface IHasShadow
    {
        IShadow Shadow { get; }
        IShadowControl ShadowControl { get; }
    }
}
