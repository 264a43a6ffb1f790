/*
 * A sticker shape's control, adding nothing to the overlay control.
 */
namespace Phototastic.Common.Controls
{
    public interface IStickerControl : IOverlayControl
    {
    }
}
