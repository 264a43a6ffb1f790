/*
 * A shape that can be selected and reports when it was last selected.
 */
namespace Phototastic.Common.CollageControls
{
    public interface ISelectableShape : IShape
    {
        bool IsSelected { get; set; }
        long LastSelectionTimestamp { get; }
    }
}
