/*
 * Copies the undoable size, rotation, opacity, shadow, z-order and flag values from a saved state
 * onto a shape's live state. It writes to the shape's own ShapeState object field by field, so the
 * shape keeps its state instance.
 */
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageModel.CollageState;

namespace Phototastic.Common.Extensions
{
    public static class IContainedShapeExtensions
    {
        public static void ApplyUndoRedoValuesForContainedShapeState(
            this IContainedShapeWithState shape,
            IContainedShapeState copyFromState)
        {
            var state = shape.ShapeState;
            state.Width = copyFromState.Width;
            state.Height = copyFromState.Height;
            state.Rotation = copyFromState.Rotation;
            state.Opacity = copyFromState.Opacity;
            state.Shadow = copyFromState.Shadow;
            state.ZIndex = copyFromState.ZIndex;
            state.IsPredefined = copyFromState.IsPredefined;
            state.IsLocked = copyFromState.IsLocked;
            state.LockResize = copyFromState.IsLocked;
        }
    }
}
