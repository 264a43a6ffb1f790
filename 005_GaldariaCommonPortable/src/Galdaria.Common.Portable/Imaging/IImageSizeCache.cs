/*
 * Returns an image's size asynchronously behind a cache abstraction, given either a file handle or
 * a path string.
 */
using PCLStorage;

using System.Threading.Tasks;

using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging
{
    public interface IImageSizeCache
    {
        Task<Size2> GetSize(IFile file);
        Task<Size2> GetSize(string path);
    }
}
