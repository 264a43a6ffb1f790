using System;
using System.Globalization;

namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A 2D affine transformation in the row vector convention: a point (x, y) maps to
    /// (x * M11 + y * M21 + M41, x * M12 + y * M22 + M42).
    /// </summary>
    public struct Matrix
    {
        public float M11;

        public float M12;

        public float M21;

        public float M22;

        public float M41;

        public float M42;

        public Vector2 ScaleVector
        {
            get { return new Vector2(M11, M22); }
        }

        public Vector2 TranslationVector
        {
            get { return new Vector2(M41, M42); }
        }

        /// <summary>
        /// Scales, then rotates (radians) around the origin, then translates.
        /// </summary>
        public static void AffineTransformation2D(float scaleX, float scaleY, float rotation, ref Vector2 translation, out Matrix result)
        {
            var cos = (float)Math.Cos(rotation);
            var sin = (float)Math.Sin(rotation);
            result = new Matrix
            {
                M11 = scaleX * cos,
                M12 = scaleX * sin,
                M21 = -scaleY * sin,
                M22 = scaleY * cos,
                M41 = translation.X,
                M42 = translation.Y
            };
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0} {1}] [{2} {3}] [{4} {5}]", M11, M12, M21, M22, M41, M42);
        }
    }
}
