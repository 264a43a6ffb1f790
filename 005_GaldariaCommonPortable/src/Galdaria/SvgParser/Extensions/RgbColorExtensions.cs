/*
 * Converts an SVG RGB colour to the portable Color type, always fully opaque with alpha 255.
 */
using Bravador.SvgForXaml.Primitives;
using Galdaria.Common.Portable.Media;

namespace Galdaria.SvgParser.Extensions
{
    public static class RgbColorExtensions
    {
        public static Color ToPortable(this RgbColor col)
        {
            return Color.FromArgb(255, col.Red, col.Green, col.Blue);
        }
    }
}
