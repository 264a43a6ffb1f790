/*
 * Reads an image's pixel size from its file header with a SkiaSharp codec, reporting width and
 * height as they are after applying the stored orientation.
 */
using System.Threading.Tasks;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using PCLStorage;
using SkiaSharp;
using Galdaria.Common.Portable.Extensions;

namespace Galdaria.Common.Platform.Imaging
{
    public class ImageSizeProvider : IImageSizeProvider
    {
        public static Size2 GetImageSize(IFile file)
        {
            using (var stream = new SKFileStream(file.Path))
            using (var codec = SKCodec.Create(stream))
            {
                var info = codec.Info;

                var origin = codec.Origin;
                // These four origins swap the axes. For example, a 4000x3000 image with origin
                // RightTop is reported as 3000x4000.
                bool flipSides = origin == SKCodecOrigin.RightTop
                                 || origin == SKCodecOrigin.RightBottom
                                 || origin == SKCodecOrigin.LeftTop
                                 || origin == SKCodecOrigin.LeftBottom;

                return flipSides ? new Size2(info.Height, info.Width) : new Size2(info.Width, info.Height);
            }
        }

        /// <summary>
        /// Resolves the path to a file through PCLStorage, then uses the static overload.
        /// </summary>
        public async Task<Size2> GetImageSize(string path)
        {
            return GetImageSize(await FileSystem.Current.GetFileFromPathAsync(path).NoSyncBack());
        }
    }
}
