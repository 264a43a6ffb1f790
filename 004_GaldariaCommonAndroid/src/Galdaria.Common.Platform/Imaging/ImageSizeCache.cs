/*
 * Reads image dimensions from a path or a PCLStorage file through ImageSizeProvider, and keeps no
 * results between calls. Any failure, including a path that cannot be resolved, is swallowed and
 * reported as a 0x0 size, so callers should treat zero as an unknown size.
 */
using System;
using System.Threading.Tasks;
using PCLStorage;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Imaging;

namespace Galdaria.Common.Platform.Imaging
{
    public class ImageSizeCache : IImageSizeCache, INotLoggable
    {
        public async Task<Size2> GetSize(string path)
        {
            try
            {
                var file = await FileSystem.Current.GetFileFromPathAsync(path).NoSyncBack();
                return await GetSize(file);
            }
            catch (Exception)
            {
                return new Size2(0, 0);
            }
        }

        public async Task<Size2> GetSize(IFile file)
        {
            try
            {
                return ImageSizeProvider.GetImageSize(file);
            }
            catch (Exception)
            {
                return new Size2(0, 0);
            }
        }
    }
}
