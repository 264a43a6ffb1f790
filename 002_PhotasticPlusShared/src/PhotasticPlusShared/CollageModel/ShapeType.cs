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
        Frame
    }
}
