namespace Phototastic.Common.CollageControls.ContainedShapes
{
    public enum ImageTransform
    {
        RotateLeft = 0,
        RotateRight = 1,
        FlipHorizontal = 2,
        FlipVertical = 3,
    }
}
