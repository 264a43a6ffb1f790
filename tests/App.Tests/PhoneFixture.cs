using System;
using System.IO;
using Phototastic.Device;
using SkiaSharp;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// One device per process (the Android stand-in's state is static): the app's tests share it, each starting the
	/// app again from the launcher. Its gallery holds photos of different sizes in two folders.
	/// </summary>
	public sealed class PhoneFixture : IDisposable
	{
		/// <summary>
		/// A new folder for each run, so runs do not see each other's files.
		/// </summary>
		public string DeviceDir { get; } = Path.Combine(Path.GetTempPath(), "phototastic-tests-" + Guid.NewGuid().ToString("N"));

		public DeviceSession Device { get; }

		public PhoneFixture()
		{
			// A landscape, a portrait and a square photo, in two folders.
			Photo("Camera/red.jpg", 600, 400, SKColors.Red);
			Photo("Camera/green.jpg", 400, 600, SKColors.Green);
			Photo("Holiday/blue.jpg", 500, 500, SKColors.Blue);
			// Started after the photos are written, so its gallery finds them.
			Device = DeviceSession.Start(DeviceDir);
		}

		/// <summary>A noisy photo (the picker skips files under 10 kB, as the app does).</summary>
		void Photo(string name, int width, int height, SKColor color)
		{
			var path = Path.Combine(DeviceDir, "Pictures", name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Seeded by width, so each photo gets the same noise on every run.
			var random = new Random(width);
			using (var bitmap = new SKBitmap(width, height))
			{
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
						bitmap.SetPixel(x, y, new SKColor((byte)Math.Clamp(color.Red + random.Next(-40, 40), 0, 255), (byte)Math.Clamp(color.Green + random.Next(-40, 40), 0, 255), (byte)Math.Clamp(color.Blue + random.Next(-40, 40), 0, 255)));
				using (var data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 95))
				using (var file = File.Create(path))
					data.SaveTo(file);
			}
			// the gallery lists the newest first: each photo its own time, so their order is fixed
			File.SetLastWriteTimeUtc(path, new DateTime(2026, 1, 1).AddMinutes(width));
		}

		/// <summary>Starts the app again from the launcher and lets it reach the Start screen.</summary>
		public string StartApp()
		{
			Device.Launch();
			var screen = Device.Run("screen");
			if (screen.Contains("permission"))
				screen = Device.Run("grant");
			return screen;
		}

		/// <summary>As the user would in the settings: the next start asks again.</summary>
		public void RevokePermissions()
		{
			Android.Host.UiThread.Send(() => Android.Host.Permissions.Granted.Clear());
		}

		public void Dispose()
		{
			// A folder that cannot be deleted is left behind rather than failing the run. Other
			// exceptions still propagate.
			try { Directory.Delete(DeviceDir, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// xUnit gives every class in this collection the one PhoneFixture and runs those classes one
	/// after another, not in parallel.
	/// </summary>
	[CollectionDefinition("phone")]
	public class PhoneCollection : ICollectionFixture<PhoneFixture>
	{
	}
}
