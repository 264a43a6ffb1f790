/*
 * Shows a square, centre-cropped thumbnail of a bitmap with one filter applied, drawn on a Skia
 * canvas view that the constructor adds as a child. The first paint event starts building the
 * filter asynchronously through SkImageFilterHelper and draws nothing. When the filter is ready, a
 * repaint is posted, and later paint events draw the cropped bitmap through a paint that carries
 * the filter. Dispose unhooks the paint handler, then releases the canvas view, the filter and the
 * helper.
 */
using System;
using Android.Content;
using Android.Graphics;
using Phototastic.Common.Controls;
using SkiaSharp;
using SkiaSharp.Views.Android;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Uap.Imaging.Effects;
using Galdaria.Imaging.Effect.Filter;
using Color = Android.Graphics.Color;
using RectF = Android.Graphics.RectF;

namespace SkiaEffectsTest
{
	public class EffectThumbnailViewBasedOnHeight : SquareLayoutBasedOnHeight, IDisposable
	{
		private readonly SKBitmap _bitmap;
		/// <summary>
		/// Centred square region of the bitmap, so a non-square image is cropped rather than
		/// squashed into the square view.
		/// </summary>
		private readonly SKRect _sourceRect;
		private readonly FilterDescription _filter;
		private readonly SKCanvasView _canvas;
		private SkImageFilterHelper _applier;
		private SKImageFilter _imageFilter;
		/// <summary>
		/// Makes sure only one filter load is started, because paint events keep arriving while the
		/// filter is still being built.
		/// </summary>
		private bool _filterRequested;

		public EffectThumbnailViewBasedOnHeight(IntPtr a, Android.Runtime.JniHandleOwnership b) : base(a, b)
		{
		}

		public EffectThumbnailViewBasedOnHeight(SKBitmap bitmap, FilterDescription filter)
		{
			_bitmap = bitmap;
			_filter = filter;

			_canvas = new SKCanvasView(Android.App.Application.Context);

			// With Aspect set to 1 the base square layout keeps the thumbnail square.
			Aspect = 1;

			// Half the difference between the sides is trimmed from each end of the longer side.
			// For example, a 400x300 bitmap gives bi = 50 and the region (50, 0, 300, 300); a
			// 300x400 bitmap gives (0, 50, 300, 300).
			var bi = Math.Abs(_bitmap.Width - _bitmap.Height) / 2f;
			_sourceRect = (_bitmap.Width > _bitmap.Height)
			? SKRect.Create(bi, 0, _bitmap.Width - 2 * bi, _bitmap.Height)
			: SKRect.Create(0, bi, _bitmap.Width, _bitmap.Height - 2 * bi);

			AddView(_canvas);
			_canvas.PaintSurface += Canvas_PaintSurface;
			_canvas.SetWillNotDraw(false);
			_canvas.PostInvalidate();
		}

		private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
		{
			try
			{
				// Until the filter exists, nothing is drawn; the first paint only starts the load.
				if (_imageFilter == null)
				{
					if (!_filterRequested)
					{
						_filterRequested = true;
						LoadFilter();
					}
					return;
				}
				using (var canvas = e.Surface.Canvas)
				{
					using (var paint = new SKPaint { ImageFilter = _imageFilter })
					{
						// The cropped region is stretched to the surface size minus 2 pixels in
						// each dimension, anchored at the origin.
						canvas.DrawBitmap(_bitmap, _sourceRect, SKRect.Create(0, 0, e.Info.Width - 2, e.Info.Height - 2), paint);
					}
				}
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex);
			}
		}

		/// <summary>
		/// Because this is async void, nobody awaits it, so every exception must be caught here.
		/// The helper is kept in a field so that Dispose can release it together with the filter.
		/// </summary>
		private async void LoadFilter()
		{
			try
			{
				_applier = new SkImageFilterHelper(_bitmap, _filter);
				_imageFilter = await _applier.CreateFilter();
				// Posting an invalidate makes the next paint event take the drawing branch now
				// that _imageFilter is set.
				_canvas.PostInvalidate();
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex);
			}
		}

		/// <summary>
		/// This hides the base Dispose with new, so the cleanup below runs only when the call is
		/// made through this type or through IDisposable.
		/// </summary>
		public new void Dispose()
		{
			// remove event handlers
			base.Dispose();

			if (_canvas != null)
			{
				_canvas.PaintSurface -= Canvas_PaintSurface;
				_canvas.Dispose();
			}

			_imageFilter?.Dispose();
			_imageFilter = null;
			_applier?.Dispose();
			_applier = null;
		}
	}
}
