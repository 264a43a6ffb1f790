namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A rectangle in whole pixels.
    /// </summary>
    public struct Rectangle
    {
    }
}
