/*
 * Typed view that exposes the adorned shape as its concrete type T.
 */
namespace Phototastic.Common.CollageControls.Adorners
{
    public interface IAdorner<T> where T : IShape
    {
        T AdornedShape { get; }
    }
}
