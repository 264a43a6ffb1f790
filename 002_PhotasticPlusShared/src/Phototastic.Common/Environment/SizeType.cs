/*
 * Size-related situation labels covering resizes, resource creation and drawing outcomes.
 */
namespace Phototastic.Common.Environment
{
    public enum SizeType
    {
        ResizeInnerCollageState,
        ResizeContainedShapesScale,
        OnCreateResource,
        CreateTileState,
        ResizeTileState,
        DrawingError,
        DrawingSuccess
    }
}
