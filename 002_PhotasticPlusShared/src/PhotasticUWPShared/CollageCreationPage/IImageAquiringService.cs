/*
 * Contract for acquiring photos from the media library or the camera into an image store, and for
 * asking permission to save to storage.
 */
using Phototastic.Common.Imaging;
using System.Threading.Tasks;

namespace Phototastic10.Views.CollageCreation
{
    public interface IImageAquiringService
    {
        IImageStore ImageStore { get; }

        Task AquirePhotosFromMediaLibraryAsync();
        Task AquirePhotoFromMediaLibraryAsync();
        Task AquirePhotoFromCameraAsync();

        Task<bool> GetPermissionToSavePhotoToStorage();
    }
}
