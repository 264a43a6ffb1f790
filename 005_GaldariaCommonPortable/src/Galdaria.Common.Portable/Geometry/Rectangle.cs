namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A rectangle in whole pixels.
    /// </summary>
    public struct Rectangle
    {
        public int X;

        public int Y;

        public int Width;

        public int Height;
    }
}
