/*
 * Settable flag that records whether an image was dropped on a tile.
 */
namespace Phototastic.Common.Controls
{
    public interface IImageDropOnTileEvent
    {
        bool IsImageDroppedOnTileEventHappened { get; set; }
    }
}
