/*
 * Starts the activities that bring photos into the collage editor: a picker activity for one or
 * many gallery photos, or the system camera writing into a new file. Each entry point first calls
 * the permissions helper and starts nothing when it returns false. The results come back through
 * the owning activity's result callback, matched by request codes 0, 1 and 2. For the camera, the
 * target file's absolute path is stored in the small values store under CameraFileNameKey before
 * the capture starts, so it can be read back when the result arrives.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Provider;
using AndroidX.Core.Content;
using Phototastic.Common.Android.Helpers;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using Phototastic10.Views.CollageCreation;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.Start;

namespace PhototasticAndroid.Screens.CollageCreation
{
    /// <summary>
    /// Gets photos for an activity: from the gallery through the image picker (for result, extra "RequestCode"; the
    /// picker answers with the "imagePathList" extra) or from the camera (the photo's path is kept in the settings
    /// under <see cref="CameraFileNameKey"/>). Asks for the permissions first; their answer calls back here.
    /// </summary>
    public class ImageAquiringService : IImageAquiringService
    {
        /// <summary>
        /// These codes are both the result request code and the picker's "RequestCode" extra, so
        /// the picker and the result handler see which kind of pick was asked for.
        /// </summary>
        public const int SingleImageRequestCode = 0;
        public const int MultipleImagesRequestCode = 1;
        public const int CameraRequestCode = 2;
        public const string CameraFileNameKey = "ImageAquirerCameraFileName";

        private const string PicturesFolderName = "Phototastic";
        private const string FileProviderAuthority = "com.galdaria.phototastic_collage.fileprovider";

        private readonly Activity _activity;
        private readonly Type _imagePickerActivityType;

        public IImageStore ImageStore { get; }

        public ImageAquiringService(IImageStore imageStore, Activity activity, Type imagePickerActivityType)
        {
            ImageStore = imageStore;
            _activity = activity;
            _imagePickerActivityType = imagePickerActivityType;
        }

        public static ImageAquiringService Init(CollageCreationActivity activity)
        {
            // When AppEnvironment.Current is null, the service is built with a null ImageStore
            // instead of throwing.
            return new ImageAquiringService(AppEnvironment.Current?.ImageStore, activity, typeof(ImagePickerActivity));
        }

        public Task AquirePhotosFromMediaLibraryAsync()
        {
            // The returned task is already complete; the chosen photos arrive later in the
            // activity's result callback, not through this task.
            StartImagePicker(MultipleImagesRequestCode);
            return Task.CompletedTask;
        }

        public Task AquirePhotoFromMediaLibraryAsync()
        {
            StartImagePicker(SingleImageRequestCode);
            return Task.CompletedTask;
        }

        public async Task AquirePhotoFromCameraAsync()
        {
            // When the helper returns false, no file is created and no camera is started.
            if (!AppPermissionsHelper.CheckAndRequestCameraPermission(_activity))
                return;

            var directory = await CreateDirectoryForPictures();
            // A new Guid in the name gives each capture its own file, so an earlier photo is never
            // overwritten.
            var photoFile = new Java.IO.File(directory, "photo-" + Guid.NewGuid() + ".jpg");
            // This is stored before the camera starts because the activity needs the path after
            // the camera app returns.
            CommonAppEnvironment.Current.SmallValuesStore.Backup(CameraFileNameKey, photoFile.AbsolutePath);

            var intent = new Intent(MediaStore.ActionImageCapture);
            // The camera app gets a content URI from FileProvider for this authority, and the
            // write-grant flag lets it write the photo there.
            intent.PutExtra(MediaStore.ExtraOutput, FileProvider.GetUriForFile(_activity, FileProviderAuthority, photoFile));
            intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
            _activity.StartActivityForResult(intent, CameraRequestCode);
        }

        public Task<bool> GetPermissionToSavePhotoToStorage()
        {
            // The task holds whatever the helper returns at this moment; it does not wait for the
            // user's answer.
            return Task.FromResult(AppPermissionsHelper.CheckAndRequestStoragePermissionWhenPhotoSaved(_activity));
        }

        /// <summary>The app's folder in the gallery (Pictures/Phototastic), made when missing.</summary>
        public Task<Java.IO.File> CreateDirectoryForPictures()
        {
            var picturesDirectory = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures);
            var directory = new Java.IO.File(picturesDirectory, PicturesFolderName);
            if (!directory.Exists())
                directory.Mkdirs();
            return Task.FromResult(directory);
        }

        private void StartImagePicker(int requestCode)
        {
            // Without storage permission, the picker is not opened.
            if (!AppPermissionsHelper.CheckAndRequestStoragePermission(_activity))
                return;

            var intent = new Intent(_activity, _imagePickerActivityType);
            intent.PutExtra("RequestCode", requestCode);
            _activity.StartActivityForResult(intent, requestCode);
        }
    }
}
