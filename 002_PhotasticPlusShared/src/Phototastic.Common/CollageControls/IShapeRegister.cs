/*
 * A registry that shapes are added to and removed from.
 */
namespace Phototastic.Common.CollageControls
{
    public interface IShapeRegister
    {
        void AddShape(IShape shape);
        void RemoveShape(IShape shape);
    }
}
