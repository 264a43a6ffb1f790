/*
 * Produces the adorner to attach to a given shape.
 */
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.Adorners;

namespace Phototastic10.Common.Controls.Manipulation
{
    public interface IAdornerFactory
    {
        IAdorner GetAdornerForShape(IShape shape);
    }
}
