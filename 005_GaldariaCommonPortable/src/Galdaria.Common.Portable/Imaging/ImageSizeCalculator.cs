/*
 * Scales a source size uniformly so it fits inside a given width-by-height box while keeping its
 * aspect ratio.
 */
using System;
using System.Linq;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging
{
    public class ImageSizeCalculator
    {
        public static Size2F GetWithAtMostThatSize(int width, int height, uint sourceWidth, uint sourceHeight)
        {
            var xRatio = width / (float)sourceWidth;
            var yRatio = height / (float)sourceHeight;

            // Source 400x200 in a 100x100 box gives ratios 0.25 and 0.5, and the minimum 0.25
            // yields 100x50.
            var ratio = Math.Min(xRatio, yRatio);

            var result = new Size2F((float)sourceWidth * ratio, (float)sourceHeight * ratio);
            return result;
        }
    }
}
