using System;
using Galdaria.Common.Portable.InAppStore.Assets;
using SkiaSharp;

namespace PhototasticAndroid.Extensions
{
    /// <summary>
    /// Reads the markers of a nine-patch image (label background): the one-pixel border holds black marks,
    /// on the top and left lines for the stretchable part, on the bottom and right lines for the content (text) area.
    /// Segments are fractions of the image inside the border. Without a bottom/right mark the content area is the
    /// stretchable one, as on Android.
    /// </summary>
    public class NinePatchImageHandler
    {
        // how far a border pixel may be off fully transparent or opaque black (decoding may blur a little)
        private const int MarkerTolerance = 16;

        private readonly SKBitmap _bitmap;

        public NinePatchImageHandler(SKBitmap bitmap)
        {
            _bitmap = bitmap;
        }

        /// <returns>null when the image is no nine-patch (its border is not only transparent and black pixels, or holds no mark).</returns>
        public NinePatchSpec AnalyzeImage()
        {
            var width = _bitmap.Width;
            var height = _bitmap.Height;
            if (width < 3 || height < 3)
                return null;

            var top = FindSegment(x => _bitmap.GetPixel(x, 0), width);
            var bottom = FindSegment(x => _bitmap.GetPixel(x, height - 1), width);
            var left = FindSegment(y => _bitmap.GetPixel(0, y), height);
            var right = FindSegment(y => _bitmap.GetPixel(width - 1, y), height);

            if (top.IsInvalid || bottom.IsInvalid || left.IsInvalid || right.IsInvalid)
                return null;
            if (top.Segment == null && bottom.Segment == null && left.Segment == null && right.Segment == null)
                return null;

            var whole = new NinePatchSegment(0, 1);
            var stretchX = top.Segment ?? whole;
            var stretchY = left.Segment ?? whole;

            return new NinePatchSpec
            {
                Top = stretchX,
                Left = stretchY,
                Bottom = bottom.Segment ?? stretchX,
                Right = right.Segment ?? stretchY
            };
        }

        private static (NinePatchSegment Segment, bool IsInvalid) FindSegment(Func<int, SKColor> pixelAt, int length)
        {
            int first = -1, last = -1;
            for (var i = 1; i < length - 1; i++)
            {
                var pixel = pixelAt(i);
                if (pixel.Alpha < MarkerTolerance)
                    continue;
                if (pixel.Alpha < 255 - MarkerTolerance || Math.Max(pixel.Red, Math.Max(pixel.Green, pixel.Blue)) >= MarkerTolerance)
                    return (null, true);

                if (first < 0)
                    first = i;
                last = i;
            }

            if (first < 0)
                return (null, false);

            float inner = length - 2;
            return (new NinePatchSegment((first - 1) / inner, last / inner), false);
        }
    }
}
