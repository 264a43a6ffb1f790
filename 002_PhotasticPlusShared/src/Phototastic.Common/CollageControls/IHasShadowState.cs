/*
 * State side of shadows: a settable shadow state value.
 */
using Phototastic.Common.CollageModel.CollageState;

namespace Phototastic.Common.CollageControls
{
    public interface IHasShadowState
    {
        ShadowState Shadow { get; set; }
    }
}
