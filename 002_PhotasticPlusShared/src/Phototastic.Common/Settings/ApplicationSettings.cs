/*
 * Holds the user's settings, each a KeyValueStoreSetting that has its default value and its store
 * key set in the constructor.
 */
using Galdaria.Common.Portable.Storage.Implementation;
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Phototastic.Common.Settings
{
    /// <summary>
    /// The user's settings, each kept under its own name in the key-value store.
    /// </summary>
    public class ApplicationSettings : IApplicationSettings
    {
        /// <summary>
        /// Each setting's key is the name of its property, via nameof. Renaming a property
        /// therefore changes the key it reads and writes, and a value stored under the old name is
        /// no longer found. The first argument is the value to use when the store has nothing for
        /// that key.
        /// </summary>
        public ApplicationSettings(IKeyValueStore store)
        {
            ConfirmSaveToLockScreen = new KeyValueStoreSetting<bool>(true, nameof(ConfirmSaveToLockScreen), store);
            ConfirmPhotosOverwrite = new KeyValueStoreSetting<bool>(true, nameof(ConfirmPhotosOverwrite), store);
            SaveUsedPhotos = new KeyValueStoreSetting<bool>(false, nameof(SaveUsedPhotos), store);
            ConfirmUnsaved = new KeyValueStoreSetting<bool>(true, nameof(ConfirmUnsaved), store);
            StartIntroShown = new KeyValueStoreSetting<bool>(false, nameof(StartIntroShown), store);
            // The only setting whose default is null; nothing in this class creates an id.
            UniqueDeviceId = new KeyValueStoreSetting<string>(null, nameof(UniqueDeviceId), store);
            DisableAppNameTag = new KeyValueStoreSetting<bool>(false, nameof(DisableAppNameTag), store);
            UserLikedOnFacebook = new KeyValueStoreSetting<bool>(false, nameof(UserLikedOnFacebook), store);
            SaveToLockScreen = new KeyValueStoreSetting<bool>(false, nameof(SaveToLockScreen), store);
            SaveToMediaLibraryEnabled = new KeyValueStoreSetting<bool>(true, nameof(SaveToMediaLibraryEnabled), store);
            CameraSoundOnOff = new KeyValueStoreSetting<bool>(true, nameof(CameraSoundOnOff), store);
            CameraTimerOnOff = new KeyValueStoreSetting<bool>(false, nameof(CameraTimerOnOff), store);
            CaptureOnScreenTouchEnabled = new KeyValueStoreSetting<bool>(false, nameof(CaptureOnScreenTouchEnabled), store);
            UseFrontCamera = new KeyValueStoreSetting<bool>(false, nameof(UseFrontCamera), store);
            // A plain int, with 0 as the default.
            AppTheme = new KeyValueStoreSetting<int>(0, nameof(AppTheme), store);
        }

        /// <summary>
        /// The setters are public. Assigning a new setting object to a property replaces only this
        /// class's reference and writes nothing to the store.
        /// </summary>
        public KeyValueStoreSetting<bool> ConfirmSaveToLockScreen { get; set; }
        public KeyValueStoreSetting<bool> ConfirmPhotosOverwrite { get; set; }
        public KeyValueStoreSetting<bool> SaveUsedPhotos { get; set; }
        public KeyValueStoreSetting<bool> ConfirmUnsaved { get; set; }
        public KeyValueStoreSetting<bool> StartIntroShown { get; set; }
        public KeyValueStoreSetting<string> UniqueDeviceId { get; set; }
        public KeyValueStoreSetting<bool> DisableAppNameTag { get; set; }
        public KeyValueStoreSetting<bool> UserLikedOnFacebook { get; set; }
        public KeyValueStoreSetting<bool> SaveToLockScreen { get; set; }
        public KeyValueStoreSetting<bool> SaveToMediaLibraryEnabled { get; set; }
        public KeyValueStoreSetting<bool> CameraSoundOnOff { get; set; }
        public KeyValueStoreSetting<bool> CameraTimerOnOff { get; set; }
        public KeyValueStoreSetting<bool> CaptureOnScreenTouchEnabled { get; set; }
        public KeyValueStoreSetting<bool> UseFrontCamera { get; set; }
        public KeyValueStoreSetting<int> AppTheme { get; set; }
    }
}
