// Stand-in for Android.Content.PM (Mono.Android): the package manager answering for this one app,
// permissions, screen orientations; and Android.Manifest's permission names.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Host;

namespace Android.Content.PM
{
	public enum Permission { Denied = -1, Granted = 0 }

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, FullSensor = 10, Locked = 14 }

	[Flags]
	public enum PackageInfoFlags { Activities = 1, MetaData = 128, MatchDefaultOnly = 65536 }

	[Flags]
	public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, KeyboardHidden = 32, Keyboard = 16, Locale = 4, UiMode = 512 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
		public int VersionCode { get; set; }
		public long LongVersionCode => VersionCode;
	}

	public class ActivityInfo : Java.Lang.Object
	{
		public string Name { get; set; }
		public string PackageName { get; set; }
	}

	public class ResolveInfo : Java.Lang.Object
	{
		public ActivityInfo ActivityInfo { get; set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		public static readonly PackageManager Instance = new PackageManager();

		/// <summary>The app's version; set by the device from the manifest (versionName/versionCode).</summary>
		public static string VersionName = "1.0";
		public static int VersionCode = 1;

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}

		public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			// Only the app's own package is known here; real Android answers for every installed
			// package and fills in activities or metadata according to the flags, which this stub
			// ignores.
			if (packageName != Context.AppPackageName) throw new NameNotFoundException(packageName);
			return new PackageInfo { PackageName = packageName, VersionName = VersionName, VersionCode = VersionCode };
		}

		/// <summary>The outside apps the device offers for an implicit intent (see ActivityStack.OutsideHandlers).</summary>
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			var list = new List<ResolveInfo>();
			foreach (var pkg in ActivityStack.OutsideHandlersFor(intent))
				list.Add(new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = pkg, Name = pkg + ".Main" } });
			return list;
		}

		public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags) => QueryIntentActivities(intent, (PackageInfoFlags)flags);

		/// <summary>
		/// Always null in this stub, whereas Android returns the launcher intent of any installed
		/// package that has one.
		/// </summary>
		public Intent GetLaunchIntentForPackage(string packageName) => null;
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string Camera = "android.permission.CAMERA";
			public const string Internet = "android.permission.INTERNET";
			public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
			public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
		}
	}
}
