/*
 * Image file formats; Jpg is an alias sharing Jpeg's value, so both compare equal.
 */
namespace Galdaria.Common.Platform.Extensions
{
    public enum ImageFileFormat
    {
        Jpeg,
        Png,
        Bmp,
        Tiff,
        Gif,
        JpegX,
        Ico,
        Jpg = Jpeg
    }
}
