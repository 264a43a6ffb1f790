/*
 * A float width and height. The constructor narrows doubles to float, and ToString uses invariant
 * culture, e.g. 1.5 by 2 gives "1.5x2".
 */
using System.Globalization;

namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A size in floats.
    /// </summary>
    public struct Size2F
    {
        public float Width;

        public float Height;

        public Size2F(double width, double height)
        {
            Width = (float)width;
            Height = (float)height;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}x{1}", Width, Height);
        }
    }
}
