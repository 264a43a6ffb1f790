/*
 * Reads an SVG element's resolved transform and converts it to the platform 3x3 matrix through
 * ToPlatform.
 */
using Bravador.SvgForXaml.Interfaces;

using Galdaria.Common.Portable.Geometry;

namespace Galdaria.SvgParser.Extensions
{
    public static class ISvgTransformableExtensions
    {
        public static Matrix3x3 GetPlatformMatrix(this ISvgTransformable t)
        {
            return t.Transform.Result.ToPlatform();
        }
    }
}
