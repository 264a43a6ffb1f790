/*
 * A shape that can add and remove contained child shapes.
 */
namespace Phototastic.Common.CollageControls
{
    public interface ICompositeShape : IShape
    {
        void AddChild(IContainedShape child);
        bool RemoveChild(IContainedShape child);
    }
}
