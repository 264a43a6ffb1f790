/*
 * Base z-order values: shapes sit above tile shadows, and adorners above shapes.
 */
namespace Phototastic.Common.Constants
{
    public enum ZIndices
    {
        PredefinedTileShadow = 10,
        Shapes = 10000,
        ForegroundAdorners = 70000
    }
}
