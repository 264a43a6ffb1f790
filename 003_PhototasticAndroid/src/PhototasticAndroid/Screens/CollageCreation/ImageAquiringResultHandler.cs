using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using PCLStorage;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;

namespace PhototasticAndroid.Screens.CollageCreation
{
    /// <summary>
    /// Turns photos the app got (camera results, picked or shared file paths) into files of the current collage:
    /// each photo is copied into the collage's folder, so that the collage keeps it when it is saved.
    /// The image picker's results (request codes 0 and 1) are read by the activities themselves.
    /// </summary>
    public static class ImageAquiringResultHandler
    {
        private static string CameraFilePath => CommonAppEnvironment.Current.SmallValuesStore.Restore<string>(ImageAquiringService.CameraFileNameKey, null);

        /// <summary>True for results that are not the camera's.</summary>
        public static bool IsRequestCodeInvalid(int requestCode)
        {
            return requestCode != ImageAquiringService.CameraRequestCode;
        }

        /// <summary>The number of photos a camera result brings (1 or 0), -1 for other results.</summary>
        public static int GetNumPhotosInActivityResult(Activity activity, int requestCode, Result resultCode, Intent data)
        {
            if (IsRequestCodeInvalid(requestCode))
                return -1;

            var path = CameraFilePath;
            return resultCode == Result.Ok && path != null && File.Exists(path) ? 1 : 0;
        }

        /// <summary>The photo a camera result brings, copied into the current collage.</summary>
        public static async Task<List<IFile>> OnActivityResult(Activity activity, int requestCode, Result resultCode, Intent data)
        {
            if (GetNumPhotosInActivityResult(activity, requestCode, resultCode, data) <= 0)
                return new List<IFile>();

            return await GetFilesForPaths(new List<string> { CameraFilePath });
        }

        /// <summary>Copies the images at the paths into the current collage's folder and returns the copies.</summary>
        public static async Task<List<IFile>> GetFilesForPaths(List<string> paths)
        {
            var collage = CommonAppEnvironment.Current.AppState.CurrentCollage;
            var files = new List<IFile>();
            foreach (var path in paths.Where(p => !string.IsNullOrEmpty(p)))
            {
                var source = await FileSystem.Current.GetFileFromPathAsync(path) ?? throw new FileNotFoundException(path);
                var copy = await collage.CopyLocally(source, Guid.NewGuid() + Path.GetExtension(path));
                files.Add(await FileSystem.Current.GetFileFromPathAsync(copy.FullPath));
            }
            return files;
        }

        public static async Task CopyFileAndAdd(string filePath, IImageStore imageStore)
        {
            foreach (var file in await GetFilesForPaths(new List<string> { filePath }))
            {
                imageStore.Add(file);
            }
        }
    }
}
