/*
 * Decodes an image file or a Skia stream through SKCodec, shrinks it to fit a maximum size, then
 * turns it upright with FixExifOrientation. Decode swaps the limits for images stored a quarter
 * turn off and lets the codec decode at a reduced size where it can. If the direct decode fails it
 * falls back to SKBitmap.Decode, and it resizes whatever is still larger than the target.
 */
using System;
using PCLStorage;
using SkiaSharp;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Geometry;

namespace Phototastic.Common.Android.Imaging
{
    /// <summary>
    /// Decodes images into SKBitmaps, upright (EXIF orientation applied) and no bigger than a given size.
    /// </summary>
    public static class SkBitmapDecoder
    {
        /// <param name="maxSize">Largest width and height of the result; 0 in either means no limit.</param>
        /// <returns>null when the file holds no image Skia can read.</returns>
        public static SKBitmap DecodeSkBitmap(IFile file, Size2 maxSize)
        {
            // The stream and codec are disposed once decoding ends; the returned bitmap belongs to
            // the caller.
            using (var stream = System.IO.File.OpenRead(file.Path))
            using (var codec = SKCodec.Create(stream))
            {
                return Decode(codec, maxSize);
            }
        }

        public static SKBitmap DecodeSkBitmap(SKStreamAsset stream)
        {
            using (var codec = SKCodec.Create(stream))
            {
                // A 0x0 limit decodes the stream at full size.
                return Decode(codec, new Size2(0, 0));
            }
        }

        private static SKBitmap Decode(SKCodec codec, Size2 maxSize)
        {
            if (codec == null)
                return null;

            var origin = codec.Origin;
            var isQuarterTurned = origin == SKCodecOrigin.LeftTop || origin == SKCodecOrigin.RightTop ||
                                  origin == SKCodecOrigin.RightBottom || origin == SKCodecOrigin.LeftBottom;
            // For a quarter-turned image the stored width becomes the shown height. With a
            // 1000x500 limit and a 4000x3000 stored image, width is checked against 500 and height
            // against 1000: scale = min(1, 500/4000, 1000/3000) = 0.125.
            var maxWidth = isQuarterTurned ? maxSize.Height : maxSize.Width;
            var maxHeight = isQuarterTurned ? maxSize.Width : maxSize.Height;

            var width = codec.Info.Width;
            var height = codec.Info.Height;
            var scale = maxWidth > 0 && maxHeight > 0 ? Math.Min(1f, Math.Min(maxWidth / (float)width, maxHeight / (float)height)) : 1f;

            // the codec decodes JPEGs directly at a smaller size where it can
            var decodeSize = scale < 1f ? codec.GetScaledDimensions(scale) : codec.Info.Size;
            var info = new SKImageInfo(decodeSize.Width, decodeSize.Height, SKImageInfo.PlatformColorType,
                codec.Info.AlphaType == SKAlphaType.Opaque ? SKAlphaType.Opaque : SKAlphaType.Premul);

            var bitmap = new SKBitmap(info);
            var result = codec.GetPixels(info, bitmap.GetPixels());
            // IncompleteInput keeps the partly decoded image; other failures fall back to a
            // full-size decode.
            if (result != SKCodecResult.Success && result != SKCodecResult.IncompleteInput)
            {
                bitmap.Dispose();
                bitmap = SKBitmap.Decode(codec);
                if (bitmap == null)
                    return null;
            }

            var targetWidth = (int)Math.Round(width * scale);
            var targetHeight = (int)Math.Round(height * scale);
            // The codec's scaled size or the full-size fallback can exceed width*scale by
            // height*scale, so the bitmap is resized down to that target.
            if (bitmap.Width > targetWidth || bitmap.Height > targetHeight)
            {
                var resized = bitmap.Resize(new SKImageInfo(targetWidth, targetHeight, bitmap.ColorType, bitmap.AlphaType), SKFilterQuality.Medium);
                bitmap.Dispose();
                bitmap = resized;
            }

            return bitmap.FixExifOrientation(origin);
        }
    }
}
