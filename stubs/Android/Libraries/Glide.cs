// Stand-in for Xamarin.Android.Glide (Bumptech.Glide): loads an image file or http(s) URL in the
// background, decodes it (downsampled to the requested size, optionally centre-cropped or
// rounded) and sets it on the ImageView on the UI thread; the placeholder shows meanwhile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Widget;
using Bumptech.Glide.Request;
using SkiaSharp;

namespace Bumptech.Glide.Load
{
	public sealed class DecodeFormat : Java.Lang.Object
	{
		public static readonly DecodeFormat PreferArgb8888 = new DecodeFormat();
		public static readonly DecodeFormat PreferRgb565 = new DecodeFormat();
		public static readonly DecodeFormat Default = PreferArgb8888;
	}

	public interface IKey { }

	public abstract class Transformation : Java.Lang.Object
	{
		internal abstract SKBitmap Apply(SKBitmap source);
	}
}

namespace Bumptech.Glide.Load.Resource.Bitmap
{
	public abstract class BitmapTransformation : Bumptech.Glide.Load.Transformation { }

	/// <summary>Clips the corners to circle quarters of the given radius (pixels).</summary>
	public class RoundedCorners : BitmapTransformation
	{
		readonly int _radius;
		public RoundedCorners(int roundingRadius) { _radius = roundingRadius; }

		internal override SKBitmap Apply(SKBitmap source)
		{
			var result = new SKBitmap(source.Width, source.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
			using (var canvas = new SKCanvas(result))
			using (var paint = new SKPaint { IsAntialias = true })
			{
				canvas.Clear(SKColors.Transparent);
				canvas.ClipRoundRect(new SKRoundRect(SKRect.Create(source.Width, source.Height), _radius), antialias: true);
				canvas.DrawBitmap(source, 0, 0, paint);
			}
			return result;
		}
	}

	public class CenterCrop : BitmapTransformation
	{
		/// <summary>
		/// The bitmap is returned as is, with no crop to the target size, unlike Glide's
		/// CenterCrop.
		/// </summary>
		internal override SKBitmap Apply(SKBitmap source) => source;
	}
}

namespace Bumptech.Glide.Signature
{
	public class ObjectKey : Java.Lang.Object, Bumptech.Glide.Load.IKey
	{
		public ObjectKey(object @object) { Object = @object; }
		public object Object { get; }
	}
}

namespace Bumptech.Glide.Request
{
	public class RequestOptions : Java.Lang.Object
	{
		internal int Width = -1, Height = -1;
		internal int PlaceholderId, ErrorId;
		internal Drawable PlaceholderDrawable;
		internal bool CenterCropped;
		internal Bumptech.Glide.Load.Transformation Transformer;
		internal Bumptech.Glide.Load.IKey Signature;

		public RequestOptions() { }

		public static RequestOptions NoTransformation() => new RequestOptions();
		public static RequestOptions BitmapTransform(Bumptech.Glide.Load.Transformation transformation) => new RequestOptions { Transformer = transformation };
		public static RequestOptions CenterCropTransform() => new RequestOptions { CenterCropped = true };
		public static RequestOptions FitCenterTransform() => new RequestOptions();

		public RequestOptions Override(int width, int height) { Width = width; Height = height; return this; }
		public RequestOptions Override(int size) => Override(size, size);
		public RequestOptions Placeholder(int resourceId) { PlaceholderId = resourceId; return this; }
		public RequestOptions Placeholder(Drawable drawable) { PlaceholderDrawable = drawable; return this; }
		public RequestOptions Error(int resourceId) { ErrorId = resourceId; return this; }
		/// <summary>
		/// The decode format is ignored; Decode always converts images to BGRA 8888.
		/// </summary>
		public RequestOptions Format(Bumptech.Glide.Load.DecodeFormat format) => this;
		public RequestOptions FitCenter() { CenterCropped = false; return this; }
		public RequestOptions CenterCrop() { CenterCropped = true; return this; }
		public RequestOptions SetSignature(Bumptech.Glide.Load.IKey signature) { Signature = signature; return this; }
		public RequestOptions SkipMemoryCache(bool skip) => this;
		public RequestOptions Transform(Bumptech.Glide.Load.Transformation transformation) { Transformer = transformation; return this; }

		internal RequestOptions Merge(RequestOptions o)
		{
			if (o == null) return this;
			var r = (RequestOptions)MemberwiseClone();
			if (o.Width > 0) { r.Width = o.Width; r.Height = o.Height; }
			if (o.PlaceholderId != 0) r.PlaceholderId = o.PlaceholderId;
			if (o.PlaceholderDrawable != null) r.PlaceholderDrawable = o.PlaceholderDrawable;
			if (o.ErrorId != 0) r.ErrorId = o.ErrorId;
			r.CenterCropped |= o.CenterCropped;
			r.Transformer = o.Transformer ?? r.Transformer;
			r.Signature = o.Signature ?? r.Signature;
			return r;
		}
	}
}

namespace Bumptech.Glide
{
	public static class Glide
	{
		static readonly RequestManager Manager = new RequestManager();
		/// <summary>
		/// One shared manager serves every context and view, so pausing requests from one pauses
		/// all of them, where Glide keeps a manager per activity or fragment lifecycle.
		/// </summary>
		public static RequestManager With(Context context) => Manager;
		public static RequestManager With(Android.Views.View view) => Manager;
	}

	public class RequestManager : Java.Lang.Object
	{
		readonly List<Action> _paused = new List<Action>();
		public bool IsPaused { get; private set; }
		public RequestBuilder Load(string model) => new RequestBuilder(this, model);
		public RequestBuilder Load(Java.IO.File file) => new RequestBuilder(this, file?.Path);
		public RequestBuilder Load(Android.Net.Uri uri) => new RequestBuilder(this, uri?.ToString());
		public void PauseRequests() { lock (_paused) IsPaused = true; }

		public void ResumeRequests()
		{
			List<Action> run;
			lock (_paused) { IsPaused = false; run = new List<Action>(_paused); _paused.Clear(); }
			foreach (var a in run) a();
		}

		public void Clear(ImageView view) => RequestBuilder.Pending.Remove(view);

		internal void Run(Action start)
		{
			lock (_paused)
			{
				if (IsPaused) { _paused.Add(start); return; }
			}
			start();
		}
	}

	public class RequestBuilder : Java.Lang.Object
	{
		internal static readonly ConditionalWeakTable<ImageView, RequestBuilder> Pending = new ConditionalWeakTable<ImageView, RequestBuilder>();
		static readonly HttpClient Http = new HttpClient();

		readonly RequestManager _manager;
		readonly string _model;
		RequestOptions _options = new RequestOptions();

		internal RequestBuilder(RequestManager manager, string model) { _manager = manager; _model = model; }

		public RequestBuilder Apply(RequestOptions options) { _options = _options.Merge(options); return this; }

		/// <summary>Shows the placeholder, then the loaded image (or the error drawable).</summary>
		public Java.Lang.Object Into(ImageView view)
		{
			Pending.AddOrUpdate(view, this);
			var placeholder = _options.PlaceholderDrawable ?? (_options.PlaceholderId != 0 ? TryDrawable(view, _options.PlaceholderId) : null);
			view.SetImageDrawable(placeholder);
			_manager.Run(() => UiThread.Track(Task.Run(async () =>
			{
				SKBitmap bitmap = null;
				try { bitmap = Transform(await Decode()); }
				catch (Exception e) { Logcat.Write('W', "Glide", $"Load failed for {_model}: {e.Message}"); }
				UiThread.Post(() =>
				{
					if (!Pending.TryGetValue(view, out var current) || current != this) return;
					Pending.Remove(view);
					if (bitmap != null) view.SetImageBitmap(new Bitmap(bitmap));
					else if (_options.ErrorId != 0) view.SetImageDrawable(TryDrawable(view, _options.ErrorId));
				});
			})));
			return view;
		}

		static Drawable TryDrawable(ImageView view, int id)
		{
			try { return view.Resources.GetDrawable(id); }
			catch (Android.Content.Res.Resources.NotFoundException) { return null; }
		}

		async Task<SKBitmap> Decode()
		{
			byte[] data;
			if (_model.StartsWith("http://") || _model.StartsWith("https://")) data = await Http.GetByteArrayAsync(_model);
			else
			{
				var path = _model.StartsWith("file://") || _model.StartsWith("content://") ? Android.Content.ContentResolver.PathOf(Android.Net.Uri.Parse(_model)) : _model;
				data = File.ReadAllBytes(path);
			}
			var bmp = SKBitmap.Decode(data) ?? throw new IOException("not an image");
			if (bmp.ColorType != SKColorType.Bgra8888) { var c = bmp.Copy(SKColorType.Bgra8888); bmp.Dispose(); bmp = c; }
			return bmp;
		}

		/// <summary>Downsamples to the override size (fit-centre or centre-crop), then the transformation.</summary>
		SKBitmap Transform(SKBitmap bmp)
		{
			if (_options.Width > 0 && _options.Height > 0)
			{
				// With centre-crop the larger ratio is taken, so the image covers the size but is
				// never cropped to it, unlike Glide. For example, 400x200 into 100x100 gives s =
				// max(0.25, 0.5) = 0.5 and a 200x100 result.
				float s = _options.CenterCropped ? Math.Max((float)_options.Width / bmp.Width, (float)_options.Height / bmp.Height)
					: Math.Min((float)_options.Width / bmp.Width, (float)_options.Height / bmp.Height);
				if (s < 1)
				{
					var scaled = bmp.Resize(new SKImageInfo(Math.Max(1, (int)(bmp.Width * s)), Math.Max(1, (int)(bmp.Height * s)), SKColorType.Bgra8888, SKAlphaType.Premul), SKFilterQuality.Medium);
					bmp.Dispose();
					bmp = scaled;
				}
			}
			if (_options.Transformer != null)
			{
				var t = _options.Transformer.Apply(bmp);
				if (t != bmp) bmp.Dispose();
				bmp = t;
			}
			return bmp;
		}
	}
}
