/*
 * Four image rotations and flips with fixed values 0 to 3; every name after them is an alias that
 * shares one of those values.
 */
namespace Phototastic.Common.CollageControls.ContainedShapes
{
    public enum ImageTransform
    {
        RotateLeft = 0,
        RotateRight = 1,
        FlipHorizontal = 2,
        FlipVertical = 3,

        Left = RotateLeft,
        Right = RotateRight,
        FlipHorizontally = FlipHorizontal,
        FlipVertically = FlipVertical,
        ReflectY = FlipHorizontal, // mirrors the x coordinates
        ReflectX = FlipVertical, // mirrors the y coordinates
    }
}
