/*
 * Maps a shape object to its ShapeType. Tile shapes report their own ShapeType, and each other
 * concrete shape class maps to a fixed value. The interface check comes after every concrete type,
 * so it only catches shapes that match none of them; anything else is Unknown.
 */
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel;

namespace Phototastic.Common.Extensions
{
    public static class IShapeExtensions
    {
        public static ShapeType GetShapeType(this IShape shape)
        {
            if (shape is TileShape)
                return ((TileShape)shape).ShapeType;
            if (shape is TextShape)
                return ShapeType.Text;
            if (shape is StickerShape)
                return ShapeType.Sticker;
            if (shape is CollageShape)
                return ShapeType.Collage;
            if (shape is FrameShape)
                return ShapeType.Frame;
            if (shape is IContainedShapeWithState)
                return ShapeType.Adorner;

            return ShapeType.Unknown;
        }
    }
}
