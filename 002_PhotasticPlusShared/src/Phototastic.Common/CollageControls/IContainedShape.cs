/*
 * A shape placed inside a composite shape, which it exposes as ParentShape.
 */
namespace Phototastic.Common.CollageControls
{
    public interface IContainedShape : IShape
    {
        ICompositeShape ParentShape { get; }
    }
}
