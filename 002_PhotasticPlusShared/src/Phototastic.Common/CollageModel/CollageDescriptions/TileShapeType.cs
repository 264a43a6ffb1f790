/*
 * Tile outline kinds; Default is an alias for Square, which has value zero.
 */
namespace Phototastic.Common.CollageModel.CollageDescriptions
{
    public enum TileShapeType
    {
        Square,
        Polygon,

        Default = Square
    }
}
