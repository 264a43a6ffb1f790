// Stand-in for Android.OS (Handler, Looper, Build) and Android.Net's connectivity (Mono.Android).
// The main looper is the device's UI thread (Android.Host.UiThread). The device reports API level 25:
// below 26, so no PixelCopy/notification channels paths are taken.
using System;
using Android.Host;

namespace Android.OS
{
	public enum BuildVersionCodes
	{
		Base = 1, IceCreamSandwich = 14, JellyBean = 16, Kitkat = 19, Lollipop = 21, M = 23, N = 24, NMr1 = 25,
		O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33, UpsideDownCake = 34,
	}

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => BuildVersionCodes.NMr1;
			public static string Release => "7.1.1";
		}

		public const string Manufacturer = "stand-in";
		public const string Model = "phone";
		public const string Brand = "stand-in";
	}

	/// <summary>External storage is the device folder (Android.Host.DeviceStorage.Root); its public
	/// directories (Pictures, Download...) are folders in it.</summary>
	public static class Environment
	{
		public const string DirectoryPictures = "Pictures";
		public const string DirectoryDcim = "DCIM";
		public const string DirectoryDownloads = "Download";
		public const string DirectoryDocuments = "Documents";
		public const string MediaMounted = "mounted";

		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(DeviceStorage.ExternalDir);
		public static string ExternalStorageState => MediaMounted;
		public static Java.IO.File DataDirectory => new Java.IO.File(DeviceStorage.FilesDir);

		public static Java.IO.File GetExternalStoragePublicDirectory(string type)
		{
			var dir = System.IO.Path.Combine(DeviceStorage.ExternalDir, type ?? "");
			System.IO.Directory.CreateDirectory(dir);
			return new Java.IO.File(dir);
		}
	}

	/// <summary>The main looper runs on the device's UI thread.</summary>
	public sealed class Looper : Java.Lang.Object
	{
		Looper() { }
		public static Looper MainLooper { get; } = new Looper();
		public static Looper MyLooper() => UiThread.IsCurrent ? MainLooper : null;
		public Java.Lang.Object Thread => null;
	}

	public class Handler : Java.Lang.Object
	{
		public Handler() { }
		public Handler(Looper looper) { }

		public bool Post(Action action) { UiThread.Post(action); return true; }
		public bool Post(Java.Lang.IRunnable r) { UiThread.Post(r.Run); return true; }
		public bool PostDelayed(Action action, long delayMillis) { UiThread.PostDelayed(action, delayMillis); return true; }
		public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) { UiThread.PostDelayed(r.Run, delayMillis); return true; }
	}
}

namespace Android.Net
{
	/// <summary>The device is online (its server stand-in runs on the same machine).</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public static readonly ConnectivityManager Instance = new ConnectivityManager();
		public static bool Online = true;
		public NetworkInfo ActiveNetworkInfo => Online ? new NetworkInfo() : null;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => ConnectivityManager.Online;
		public bool IsConnectedOrConnecting => ConnectivityManager.Online;
	}
}
