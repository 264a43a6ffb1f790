/*
 * Application settings, each exposed as a settable KeyValueStoreSetting wrapper rather than a raw
 * value, so callers read and write through the wrapper. Most are booleans for confirmations,
 * saving and camera behavior.
 */
using Galdaria.Common.Portable.Storage.Implementation;

namespace Phototastic.Common.Settings
{
    public interface IApplicationSettings
    {
        KeyValueStoreSetting<bool> ConfirmSaveToLockScreen { get; set; }

        KeyValueStoreSetting<bool> ConfirmPhotosOverwrite { get; set; }

        KeyValueStoreSetting<bool> SaveUsedPhotos { get; set; }

        KeyValueStoreSetting<bool> ConfirmUnsaved { get; set; }

        KeyValueStoreSetting<bool> StartIntroShown { get; set; }

        /// <summary>
        /// The only string setting; it is typed as a plain string, so this interface enforces no id
        /// format.
        /// </summary>
        KeyValueStoreSetting<string> UniqueDeviceId { get; set; }

        KeyValueStoreSetting<bool> DisableAppNameTag { get; set; }

        KeyValueStoreSetting<bool> UserLikedOnFacebook { get; set; }

        KeyValueStoreSetting<bool> SaveToLockScreen { get; set; }

        KeyValueStoreSetting<bool> SaveToMediaLibraryEnabled { get; set; }

        KeyValueStoreSetting<bool> CameraSoundOnOff { get; set; }

        KeyValueStoreSetting<bool> CameraTimerOnOff { get; set; }

        KeyValueStoreSetting<bool> CaptureOnScreenTouchEnabled { get; set; }

        KeyValueStoreSetting<bool> UseFrontCamera { get; set; }

        /// <summary>
        /// The only int setting; this interface gives its values no enum type.
        /// </summary>
        KeyValueStoreSetting<int> AppTheme { get; set; }
    }

}
