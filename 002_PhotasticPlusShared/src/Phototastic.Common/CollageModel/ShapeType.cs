/*
 * Shape categories with aliases; Shape and Svg follow Image, which equals Frame (6), so they take
 * the values 7 and 8.
 */
namespace Phototastic.Common.CollageModel
{
    public enum ShapeType
    {
        Tile,
        Text,
        Sticker,
        Adorner,
        Unknown,
        Collage,
        Frame,

        Undefined = Unknown,
        Overlay = Sticker,
        TextOverlay = Text,
        Image = Frame,
        Shape,
        Svg
    }
}
