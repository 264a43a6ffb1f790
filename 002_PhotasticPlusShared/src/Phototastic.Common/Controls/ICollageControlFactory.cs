/*
 * Maps a shape to a control provider for it.
 */
using Phototastic.Common.CollageControls;

namespace Phototastic.Common.Controls
{
    public interface ICollageControlFactory
    {
        IControlProvider GetShapeControl(IShape shape);
    }
}
