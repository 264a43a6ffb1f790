/*
 * A shape with settable width and height and an identifiable state object.
 */
using Phototastic.Common.CollageModel.CollageState;

namespace Phototastic.Common.CollageControls
{
    public interface IShapeWithState : IShape
    {
        float Width { get; set; }
        float Height { get; set; }

        IShapeState ShapeState { get; }
    }
}
