/*
 * Resolves an image's dimensions asynchronously from its file name.
 */
using System.Threading.Tasks;

using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IImageSizeProvider
    {
        Task<Size2> GetImageSize(string fileName);
    }
}
