/*
 * Settable state fields for a contained shape that match properties on IContainedShapeWithState,
 * plus the Id and shadow state it inherits.
 */
using Phototastic.Common.CollageControls;

namespace Phototastic.Common.CollageModel.CollageState
{
    public interface IContainedShapeState : IShapeState, IHasShadowState
    {
        float Rotation { get; set; }
        float Opacity { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        int ZIndex { get; set; }

        bool IsPredefined { get; set; }

        bool IsLocked { get; set; }
        bool LockResize { get; set; }

        bool IsSelected { get; set; }
    }
}
