using System;
using Galdaria.Common.Portable.Media;
using SkiaSharp;

namespace Phototastic.Common.Android.Imaging
{
    /// <summary>
    /// Colour filters from 4x5 colour matrices (row-major; Skia takes the fifth column, the offset, in 0..1).
    /// </summary>
    public static class SkColorMatrixHelper
    {
        // Rec. 709 luminance weights
        private const float LumR = 0.2126f;
        private const float LumG = 0.7152f;
        private const float LumB = 0.0722f;

        public static SKColorFilter GetSepiaMatrix()
        {
            // Alpha is unchanged. The RGB rows sum to 1.351, 1.203 and 0.937, so bright colours
            // clip in red and green.
            return SKColorFilter.CreateColorMatrix(new[]
            {
                0.393f, 0.769f, 0.189f, 0, 0,
                0.349f, 0.686f, 0.168f, 0, 0,
                0.272f, 0.534f, 0.131f, 0, 0,
                0, 0, 0, 1, 0
            });
        }

        /// <param name="degrees">Rotation of the hue, in degrees.</param>
        public static SKColorFilter GetHueMatrix(float degrees)
        {
            // At 0 or 360 degrees, cos=1 and sin=0. The diagonal becomes Lum + (1 - Lum) = 1 and
            // the off-diagonal terms cancel, giving the identity.
            var radians = degrees * Math.PI / 180;
            var cos = (float)Math.Cos(radians);
            var sin = (float)Math.Sin(radians);

            return SKColorFilter.CreateColorMatrix(new[]
            {
                LumR + cos * (1 - LumR) + sin * -LumR, LumG + cos * -LumG + sin * -LumG, LumB + cos * -LumB + sin * (1 - LumB), 0, 0,
                LumR + cos * -LumR + sin * 0.143f, LumG + cos * (1 - LumG) + sin * 0.140f, LumB + cos * -LumB + sin * -0.283f, 0, 0,
                LumR + cos * -LumR + sin * -(1 - LumR), LumG + cos * -LumG + sin * LumG, LumB + cos * (1 - LumB) + sin * LumB, 0, 0,
                0, 0, 0, 1, 0
            });
        }

        /// <param name="brightness">Added to each colour channel: -1 (black) .. 0 (unchanged) .. 1 (white).</param>
        public static SKColorFilter GetBrightnessMatrix(float brightness)
        {
            // Skia takes the offset in 0..1, so brightness 0.5 adds half of full scale. Results
            // are clamped, and alpha is untouched.
            return SKColorFilter.CreateColorMatrix(new[]
            {
                1, 0, 0, 0, brightness,
                0, 1, 0, 0, brightness,
                0, 0, 1, 0, brightness,
                0, 0, 0, 1, 0
            });
        }

        /// <param name="saturation">0 (grey) .. 0.5 (unchanged) .. 1 (twice as saturated).</param>
        public static SKColorFilter GetSaturationMatrix(float saturation)
        {
            // s is 0 (grey), 1 (unchanged) or 2 (twice as saturated). At s=1 the r, g and b terms
            // vanish, giving the identity. At s=0 every row becomes the luminance weights.
            var s = saturation * 2;
            var r = (1 - s) * LumR;
            var g = (1 - s) * LumG;
            var b = (1 - s) * LumB;

            return SKColorFilter.CreateColorMatrix(new[]
            {
                r + s, g, b, 0, 0,
                r, g + s, b, 0, 0,
                r, g, b + s, 0, 0,
                0, 0, 0, 1, 0
            });
        }

        /// <summary>
        /// Multiplies each channel by the tint colour's channel (white leaves the image unchanged).
        /// </summary>
        public static SKColorFilter GetTintMatrix(Color color)
        {
            // Alpha is scaled as well, so a half-transparent tint halves the image's opacity.
            // Example: tint (255,128,0) keeps red, halves green and removes blue.
            return SKColorFilter.CreateColorMatrix(new[]
            {
                color.R / 255f, 0, 0, 0, 0,
                0, color.G / 255f, 0, 0, 0,
                0, 0, color.B / 255f, 0, 0,
                0, 0, 0, color.A / 255f, 0
            });
        }
    }
}
