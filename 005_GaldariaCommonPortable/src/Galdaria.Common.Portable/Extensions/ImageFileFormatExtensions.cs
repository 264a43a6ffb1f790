/*
 * Maps an image file format to the file name extension, with its dot, that images saved in that
 * format get.
 */
using System;

namespace Galdaria.Common.Platform.Extensions
{
    public static class ImageFileFormatExtensions
    {
        /// <summary>The file name extension (with the dot) for images saved in that format.</summary>
        public static string GetExtension(this ImageFileFormat format)
        {
            // Only the seven formats listed have an extension; any other value, such as an integer
            // cast to the enum, throws ArgumentOutOfRangeException.
            switch (format)
            {
                case ImageFileFormat.Jpeg: return ".jpg";
                case ImageFileFormat.Png: return ".png";
                case ImageFileFormat.Bmp: return ".bmp";
                case ImageFileFormat.Tiff: return ".tiff";
                case ImageFileFormat.Gif: return ".gif";
                // This extension does not follow the format's name.
                case ImageFileFormat.JpegX: return ".jxr";
                case ImageFileFormat.Ico: return ".ico";
                default: throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }
    }
}
