/*
 * Holds app-wide settings: photo-count limits, animation timings, export quality, supported
 * extensions, service identifiers and per-platform asset paths. Many are mutable statics, so any
 * code can change them at run time. The const ones are compiled into the code that uses them.
 * Common holds an IGlobalConstants implementation, such as the nested Android or Windows classes,
 * so shared code can read asset paths without knowing the platform. IsCollageFile and
 * IsImageFileSupported classify paths by their lower-cased extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Phototastic.Common
{
	public class GlobalConstants
	{
		public static IGlobalConstants Common { get; set; }

		public const string VungleAppId = "YOUR_VUNGLE_APP_ID";
		public const string VungleBannerId = "YOUR_VUNGLE_BANNER_ID";

		public static int CollageStateVersion = 1;

		public const string CollageFileExtension = ".phototastic";

		public static string AppStartsKey = "AppStarts_V10";
		/// <summary>
		/// Seeded with the current millisecond, so the seed is always between 0 and 999.
		/// </summary>
		public static Random Random = new Random(DateTime.UtcNow.Millisecond);

		public static string UploadTag = "#phototastic";
		public static string FacebookId = "YOUR_FACEBOOK_APP_ID";
		public static string FacebookFanPage = "https://www.facebook.com/examplestudio";

		public static int DefaultJpegQuality = 90;
		public static int JpegExportQuality = 95;

		public static float StickyRotationAngle = 2.5f;

		public const int CollageAnimationTimeInMillis = 400;
		/// <summary>
		/// Built from the const, so it is 400 ms unless that const changes.
		/// </summary>
		public static TimeSpan CollageAnimationTimeSpan => TimeSpan.FromMilliseconds(CollageAnimationTimeInMillis);

		public static int MinNumStitchPhotos = 2;

		/// <summary>
		/// Caps how many leftover files AquiredImagesHandler adds as free photos.
		/// </summary>
		public static int MaxFreePhotos = 25;
		public static int MaxNumStitchPhotos = 10;

		public static int DaysGapToShowAndroidPromotionBubble = 30;

		public static int ColorsPerGroup = 16;

		public const int MenuAnimationTimeInMillis = 400;

		public static int TileTextureAnimationDurationInMillis = 400;

		public static string AppName = "PhototasticCollage";

		public static int MaxNumberOfSupportedImages = 25;
		public static int MaxNumberOfSupportedImagesInFreeVersion = 4;
		public static int MaxNumberOfSupportedAssetsInFreeVersion = 8;

		/// <summary>
		/// IsImageFileSupported lower-cases these entries before comparing, so ".CR2" also matches
		/// ".cr2".
		/// </summary>
		public static List<string> SupportedImageFileTypes = new List<string>
		{
			".jpg",
			".jpeg",
			".bmp",
			".CR2",
			".webp",
			".heic",
			".heif",
			".png",
			".gif",
		};

		public static string ProtoKeyValueStoreFolderName = "ProtoKeyValue";

		public const string PushNotificationChannelName = "PhototasticPushChannel";

		public const string TwitterScreenName = "examplestudio";
		public const string TwitterHandle = "examplestudio";
		public const string FacebookHandle = "examplestudio";
		public const string MarketplaceSearchTerm = "examplestudio";

		public const string TaskName = "ScheduledTaskAgentPhototastic";

		public const string PubfinityAppId = "YOUR_PUBFINITY_APP_ID";
		public const string PubfinityPrimaryAdPlacementdId = "phototastic_banner";
		public const string PubfinitySecondaryAdPlacementId = "phototastic_banner_secondary";

		public static bool IsCollageFile(string path)
		{
			// Path.GetExtension returns the extension with its dot, or an empty string when there
			// is none, so a path without an extension never matches.
			var extension = Path.GetExtension(path).ToLower();
			return extension == CollageFileExtension;
		}

		public static bool IsImageFileSupported(string path)
		{
			var extension = Path.GetExtension(path).ToLower();
			// Both sides are lower-cased; for example, "IMG.JPG" gives ".jpg", which matches.
			return SupportedImageFileTypes.Select(f => f.ToLower()).Contains(extension);
		}

		public class Android : IGlobalConstants
		{
			public const string AppId = "YOUR_APP_ID";
			public static string SaveImageTitle = "Phototastic";
			public static string SaveImageDescription = "A wonderful image created with Phototastic";

			public string NoContentAssetRelativePath => "ic_menu_no_color.png";
			public string NoColorAssetRelativePath => "ic_no_colour.png";
			public static int MenuAnimationDurationInMilliSeconds => 600;
		}

		public class Windows : IGlobalConstants
		{
			public const string AppId = "YOUR_APP_ID";
			/// <summary>
			/// Windows uses the same image for both the no-content and no-colour assets.
			/// </summary>
			public string NoContentAssetRelativePath => @"Assets\PackAssets\no_content.png";
			public string NoColorAssetRelativePath => @"Assets\PackAssets\no_content.png";
		}

		public const string NotificationHubName = "phototastic";

		public const string NotificationHubConnectionString =
			"Endpoint=sb://notification-hub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";

		public const string ChannelId = "my_notification_channel";
	}
}
