/*
 * Converts an SVG affine matrix to the platform 3x3 matrix: A, C, E and B, D, F fill the first two
 * rows with 0, 0, 1 below, and then Transpose is applied to the result.
 */
using Bravador.SvgForXaml.Primitives;

using Galdaria.Common.Portable.Geometry;

namespace Galdaria.SvgParser.Extensions
{
    public static class MatrixExtensions
    {
        public static Matrix3x3 ToPlatform(this SvgMatrix s)
        {
            var result = new Matrix3x3((float)s.A, (float)s.C, (float)s.E,
                                      (float)s.B, (float)s.D, (float)s.F,
                                      0, 0, 1);
            result.Transpose();
            return result;
        }
    }
}
