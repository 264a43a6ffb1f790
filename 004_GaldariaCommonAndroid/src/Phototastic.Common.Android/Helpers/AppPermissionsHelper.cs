using System.Linq;
using Android;
using Android.App;
using Android.Content.PM;
using AndroidX.Core.App;
using AndroidX.Core.Content;

namespace Phototastic.Common.Android.Helpers
{
    /// <summary>
    /// Checks the runtime permissions the app needs and asks for them when missing. A request's answer comes back
    /// to the activity's OnRequestPermissionsResult with the request code below; the first permission of each set
    /// is the one the answer's first result belongs to.
    /// </summary>
    public static class AppPermissionsHelper
    {
        /// <summary>
        /// Each request kind has its own code, so OnRequestPermissionsResult can tell the answers
        /// apart. These codes must stay distinct.
        /// </summary>
        public const int StartPermissionsRequestCode = 1000;
        /// <summary>
        /// The camera request asks for the same set as the start request; only the code differs.
        /// </summary>
        public const int CameraPermissionRequestCode = 1001;
        public const int StoragePermissionRequestCode = 1002;
        public const int SavePhotoPermissionRequestCode = 1003;

        private static readonly string[] CameraAndStoragePermissions = { Manifest.Permission.Camera, Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };
        private static readonly string[] StoragePermissions = { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };
        private static readonly string[] SavePhotoPermissions = { Manifest.Permission.WriteExternalStorage };

        /// <summary>At the start: true if the camera and storage may be used; otherwise asks for them and returns false.</summary>
        public static bool CheckAndRequestCameraAndStoragePermission(Activity activity) =>
            CheckAndRequest(activity, CameraAndStoragePermissions, StartPermissionsRequestCode);

        /// <summary>Before taking a photo.</summary>
        public static bool CheckAndRequestCameraPermission(Activity activity) =>
            CheckAndRequest(activity, CameraAndStoragePermissions, CameraPermissionRequestCode);

        /// <summary>Before reading the gallery.</summary>
        public static bool CheckAndRequestStoragePermission(Activity activity) =>
            CheckAndRequest(activity, StoragePermissions, StoragePermissionRequestCode);

        /// <summary>Before writing a collage into the gallery.</summary>
        public static bool CheckAndRequestStoragePermissionWhenPhotoSaved(Activity activity) =>
            CheckAndRequest(activity, SavePhotoPermissions, SavePhotoPermissionRequestCode);

        private static bool CheckAndRequest(Activity activity, string[] permissions, int requestCode)
        {
            // true only when every permission in the set is granted. If even one is missing, the
            // whole set is asked for again.
            if (permissions.All(p => ContextCompat.CheckSelfPermission(activity, p) == Permission.Granted))
                return true;

            // The answer comes later and asynchronously. false means "not yet", and the caller
            // continues in the activity's result callback.
            ActivityCompat.RequestPermissions(activity, permissions, requestCode);
            return false;
        }
    }
}
