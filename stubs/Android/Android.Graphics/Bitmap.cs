// Stand-in for Android.Graphics.Bitmap, BitmapFactory and Android.Media.ThumbnailUtils (Mono.Android),
// backed by SkiaSharp: pixels live in an SKBitmap, decoding goes through SKCodec, export through SKImage.Encode.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object, Android.OS.IParcelable
	{
		/// <summary>The pixels (ARGB_8888 is Skia's BGRA premultiplied).</summary>
		public SKBitmap SKBitmap { get; private set; }
		bool _mutable;

		public Bitmap(SKBitmap bitmap, bool mutable = true) { SKBitmap = bitmap; _mutable = mutable; }

		public sealed class Config : Java.Lang.Object
		{
			public static readonly Config Argb8888 = new Config("ARGB_8888", SKColorType.Bgra8888);
			public static readonly Config Rgb565 = new Config("RGB_565", SKColorType.Rgb565);
			public static readonly Config Alpha8 = new Config("ALPHA_8", SKColorType.Alpha8);
			Config(string name, SKColorType type) { Name = name; ColorType = type; }
			public string Name { get; }
			public SKColorType ColorType { get; }
			public override string ToString() => Name;
			internal static Config From(SKColorType t) => t == SKColorType.Rgb565 ? Rgb565 : t == SKColorType.Alpha8 ? Alpha8 : Argb8888;
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			public static readonly CompressFormat Jpeg = new CompressFormat("JPEG", SKEncodedImageFormat.Jpeg);
			public static readonly CompressFormat Png = new CompressFormat("PNG", SKEncodedImageFormat.Png);
			public static readonly CompressFormat Webp = new CompressFormat("WEBP", SKEncodedImageFormat.Webp);
			CompressFormat(string name, SKEncodedImageFormat f) { Name = name; Format = f; }
			public string Name { get; }
			public SKEncodedImageFormat Format { get; }
			public override string ToString() => Name;
		}

		public int Width => SKBitmap?.Width ?? 0;
		public int Height => SKBitmap?.Height ?? 0;
		public int RowBytes => SKBitmap.RowBytes;
		public int ByteCount => SKBitmap.ByteCount;
		public bool IsMutable => _mutable;
		public bool IsRecycled { get; private set; }
		public bool HasAlpha => SKBitmap.AlphaType != SKAlphaType.Opaque;
		public Config GetConfig() => Config.From(SKBitmap.ColorType);

		static SKImageInfo Info(int w, int h, Config config)
		{
			var type = (config ?? Config.Argb8888).ColorType;
			return new SKImageInfo(w, h, type, type == SKColorType.Rgb565 ? SKAlphaType.Opaque : SKAlphaType.Premul);
		}

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			var bmp = new SKBitmap(Info(width, height, config));
			bmp.Erase(SKColors.Transparent);
			return new Bitmap(bmp);
		}

		/// <summary>
		/// Always makes a copy, where Android may hand back the source itself when it is already
		/// immutable.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source) => source.Copy(source.GetConfig(), false);

		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => CreateBitmap(source, x, y, width, height, null, false);

		/// <summary>
		/// The rectangle is not checked against the source, whereas Android throws
		/// IllegalArgumentException when it falls outside.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var src = SKRect.Create(x, y, width, height);
			var mat = m?.SKMatrix ?? SKMatrix.Identity;
			var dst = mat.MapRect(SKRect.Create(0, 0, width, height));
			var result = new SKBitmap(Info((int)Math.Round(dst.Width), (int)Math.Round(dst.Height), source.GetConfig()));
			result.Erase(SKColors.Transparent);
			using (var canvas = new SKCanvas(result))
			using (var paint = new SKPaint { FilterQuality = filter ? SKFilterQuality.Medium : SKFilterQuality.None, IsAntialias = filter })
			{
				canvas.Translate(-dst.Left, -dst.Top);
				canvas.Concat(ref mat);
				canvas.DrawBitmap(source.SKBitmap, src, SKRect.Create(0, 0, width, height), paint);
			}
			return new Bitmap(result, false);
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			var result = new SKBitmap(Info(dstWidth, dstHeight, src.GetConfig()));
			src.SKBitmap.ScalePixels(result, filter ? SKFilterQuality.Medium : SKFilterQuality.None);
			return new Bitmap(result);
		}

		public Bitmap Copy(Config config, bool isMutable)
		{
			var copy = SKBitmap.Copy((config ?? GetConfig()).ColorType);
			return copy == null ? null : new Bitmap(copy, isMutable);
		}

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			using (var image = SKImage.FromBitmap(SKBitmap))
			using (var data = image.Encode(format.Format, quality))
			{
				if (data == null) return false;
				data.SaveTo(stream);
				return true;
			}
		}

		public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream) => Task.Run(() => Compress(format, quality, stream));

		public IntPtr LockPixels() => SKBitmap.GetPixels();
		public void UnlockPixels() => SKBitmap.NotifyPixelsChanged();

		public int GetPixel(int x, int y) => unchecked((int)(uint)SKBitmap.GetPixel(x, y));
		public void SetPixel(int x, int y, int color) => SKBitmap.SetPixel(x, y, new SKColor(unchecked((uint)color)));
		public void EraseColor(int color) => SKBitmap.Erase(new SKColor(unchecked((uint)color)));

		/// <summary>
		/// Afterwards Width and Height read 0 and most other members fail on the null bitmap,
		/// whereas Android keeps reporting the old size.
		/// </summary>
		public void Recycle()
		{
			IsRecycled = true;
			SKBitmap?.Dispose();
			SKBitmap = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Recycle();
			base.Dispose(disposing);
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public bool InMutable { get; set; }
			public bool InScaled { get; set; } = true;
			public Bitmap.Config InPreferredConfig { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public string OutMimeType { get; set; }
		}

		/// <summary>Decodes (or with InJustDecodeBounds only measures) an encoded image; null when it can't be read.</summary>
		public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
		{
			if (stream == null) return null;
			Stream data = stream;
			if (!stream.CanSeek)
			{
				var ms = new MemoryStream();
				stream.CopyTo(ms);
				ms.Position = 0;
				data = ms;
			}
			using (var skStream = new SKManagedStream(data, false))
			using (var codec = SKCodec.Create(skStream))
			{
				if (codec == null) return null;
				var size = codec.Info;
				if (opts != null)
				{
					opts.OutMimeType = "image/" + codec.EncodedFormat.ToString().ToLowerInvariant();
					int sample = Math.Max(1, opts.InSampleSize);
					// as Android: a sample size rounds down to a power of two
					int pow = 1;
					while (pow * 2 <= sample) pow *= 2;
					opts.OutWidth = (size.Width + pow - 1) / pow;
					opts.OutHeight = (size.Height + pow - 1) / pow;
					if (opts.InJustDecodeBounds) return null;
				}
				var info = new SKImageInfo(size.Width, size.Height, (opts?.InPreferredConfig ?? Bitmap.Config.Argb8888).ColorType, SKAlphaType.Premul);
				var full = new SKBitmap(info);
				var result = codec.GetPixels(info, full.GetPixels());
				if (result != SKCodecResult.Success && result != SKCodecResult.IncompleteInput)
				{
					full.Dispose();
					return null;
				}
				if (opts != null && (opts.OutWidth != size.Width || opts.OutHeight != size.Height))
				{
					var scaled = new SKBitmap(new SKImageInfo(opts.OutWidth, opts.OutHeight, info.ColorType, info.AlphaType));
					full.ScalePixels(scaled, SKFilterQuality.Medium);
					full.Dispose();
					full = scaled;
				}
				return new Bitmap(full, opts?.InMutable ?? false);
			}
		}

		public static Bitmap DecodeStream(Stream stream) => DecodeStream(stream, null, null);

		public static Task<Bitmap> DecodeStreamAsync(Stream stream, Rect outPadding, Options opts) => Task.Run(() => DecodeStream(stream, outPadding, opts));
		public static Task<Bitmap> DecodeStreamAsync(Stream stream) => DecodeStreamAsync(stream, null, null);

		public static Bitmap DecodeFile(string pathName, Options opts)
		{
			if (!File.Exists(pathName)) return null;
			using (var fs = File.OpenRead(pathName)) return DecodeStream(fs, null, opts);
		}

		public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);
		public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts) => Task.Run(() => DecodeFile(pathName, opts));
		public static Task<Bitmap> DecodeFileAsync(string pathName) => DecodeFileAsync(pathName, null);

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
		{
			using (var ms = new MemoryStream(data, offset, length)) return DecodeStream(ms, null, opts);
		}

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

		/// <summary>Decodes a drawable resource file (png/jpg) of the registered resources folder.</summary>
		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts)
		{
			// InScaled is never read and no density scaling is applied, so resources decode at
			// their file size, where Android scales them to the screen density.
			var path = (res ?? Android.Content.Res.Resources.System).GetDrawableFile(id);
			return path == null ? null : DecodeFile(path, opts);
		}

		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => DecodeResource(res, id, null);
	}
}

namespace Android.Media
{
	using Android.Graphics;

	public static class ThumbnailUtils
	{
		/// <summary>Centre-crops the source to the target aspect ratio and scales it to width x height.</summary>
		public static Bitmap ExtractThumbnail(Bitmap source, int width, int height)
		{
			if (source == null) return null;
			float scale = Math.Max((float)width / source.Width, (float)height / source.Height);
			float cropW = width / scale, cropH = height / scale;
			var src = SKRect.Create((source.Width - cropW) / 2, (source.Height - cropH) / 2, cropW, cropH);
			var result = new SKBitmap(new SKImageInfo(width, height, source.SKBitmap.ColorType, SKAlphaType.Premul));
			using (var canvas = new SKCanvas(result))
			using (var paint = new SKPaint { FilterQuality = SKFilterQuality.Medium, IsAntialias = true })
			{
				canvas.Clear(SKColors.Transparent);
				canvas.DrawBitmap(source.SKBitmap, src, SKRect.Create(0, 0, width, height), paint);
			}
			return new Bitmap(result);
		}
	}

	/// <summary>The gallery is the device's Pictures folder, read live: scanning only records the call.</summary>
	public class MediaScannerConnection : Java.Lang.Object
	{
		public interface IOnScanCompletedListener : Android.Runtime.IJavaObject
		{
			void OnScanCompleted(string path, Android.Net.Uri uri);
		}

		public static void ScanFile(Android.Content.Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
		{
			// Nothing is scanned: each path is only logged, and its callback runs at once on the
			// calling thread with a file Uri, whereas Android scans in the background and reports
			// a content Uri.
			foreach (var p in paths ?? new string[0])
			{
				Android.Util.Log.Info("MediaScanner", "scan " + p);
				callback?.OnScanCompleted(p, Android.Net.Uri.FromFile(new Java.IO.File(p)));
			}
		}
	}
}
