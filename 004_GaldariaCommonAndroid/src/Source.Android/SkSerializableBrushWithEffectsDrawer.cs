/*
 * Turns a SerializableBrushWithEffect model into Skia paints. The brush paint's shader comes from
 * a colour or gradient, a tiled bitmap or an SVG picture, and its image filter comes from the
 * effect list; a separate paint holds the stroke. UpdateBrush loads asynchronously under an
 * AsyncLock, and it sets _brushPending so that Draw skips frames until the load finishes. It
 * caches the loaded brush and size to skip loads that would change nothing. Every change ends in
 * Redraw, which calls the owner's callback. SetBrushModel must run before the scale, translation,
 * stretch and SetBrush setters, because those do nothing without a model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Galdaria.Common.Portable;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Win2dEffects;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Uap.Controls;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Platform.Extensions;
using SkColor = SkiaSharp.SKColor;
using Galdaria.Common.Portable.Brushes.Image;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Galdaria.Common.Portable.Geometry;
using SKMatrix = SkiaSharp.SKMatrix;
using Nito.AsyncEx;
using Galdaria.Common.Portable.Environment;
using System.IO;
using SkiaSharp.Extended.Svg;
using System.Text;
using Encoding = System.Text.Encoding;

namespace Skia
{
	public class SkSerializableBrushWithEffectsDrawer : IDisposable, ILoggable
    {
		private SKBitmap? _bitmap;
		/// <summary>
		/// Supplied by the owning view so the drawer can ask for a repaint without knowing about
		/// Android.
		/// </summary>
		private readonly Action _requestRedraw;
		private SKPaint? _brushPaint;
		private SKPaint? _strokePaint;
        private bool _isDisposed;
		private SerializableBrushWithEffect? _model;
        private bool _brushPending;
        /// <summary>
        /// UpdateBrush is async void and can be started again before an earlier call finishes; the
        /// lock makes those loads run one after another.
        /// </summary>
        private readonly AsyncLock _lock = new AsyncLock();

        /// <summary>
        /// The brush instance and size from the last completed load, compared in UpdateBrush to
        /// skip redundant loads.
        /// </summary>
        private IBrushProvider? _loadedBrush;
		private Size2 _loadedSize;
		public IHasStroke? StrokeState { get; set; }

		public SKColor? TemporaryHighlightColor { get; set; }

		public float TemporaryHighlightCornerRadius { get; set; }

		public SkSerializableBrushWithEffectsDrawer(Action requestRedraw)
		{
			_requestRedraw = requestRedraw;

			_brushPaint = new SKPaint();
			_strokePaint = new SKPaint {Style = SKPaintStyle.Stroke};
		}

		public void SetBrushModel(SerializableBrushWithEffect model)
		{
			_model = model;
			UpdateEffects();
		}

		public List<IWin2DEffectModel> Effects => _model.Effects;

		public IBrushProvider Brush
		{
			get { return _model?.Brush; }
		}


		private SKMatrix _matrix = new SKMatrix() { ScaleX = 1, ScaleY = 1 };

		/// <summary>
		/// The setters below check this so they ignore changes before a model exists and after
		/// disposal.
		/// </summary>
		private bool IsInit => !_isDisposed && _model != null;

		/// <summary>
		/// The stroke has a width only when its brush is a solid colour; any other stroke brush
		/// gives 0, so Draw draws no outline.
		/// </summary>
		private float StrokeWidth
		{
			get
			{ 
				if (SolidColorStrokeBrush == null)
				{
					return 0;
				}
				return StrokeState?.StrokeWidth??0;
			}
		}

		private SerializableSolidColorBrush? SolidColorStrokeBrush => StrokeState?.StrokeBrush as SerializableSolidColorBrush;

		private GaussianBlurEffectModel? BlurEffect => Model.Effects.FirstOrDefault(e => e is GaussianBlurEffectModel) as GaussianBlurEffectModel;

		protected SerializableBrushWithEffect? Model
		{
			get => _model;
			private set => _model = value;
		}

		protected SKBitmap? Bitmap
		{
			get => _bitmap;
			private set => _bitmap = value;
		}

		public float Blur
		{
			// Reads and writes the first GaussianBlurEffectModel in the list; when there is none,
			// setting the value does nothing.
			get { return BlurEffect?.Value ?? 0; }
			set
			{ 
				if (BlurEffect != null)
				{
					BlurEffect.Value = value;
					UpdateEffectsValues();
				}
			}
		}

		public Vector2 BrushScale
		{
			get
			{
				return _model.BrushScale;
			}
			set
			{
				if (!IsInit)
				{
					return;
				}

				_matrix.ScaleX = value.Y;
				_matrix.ScaleY = value.X;

				_model.BrushScale = value;
				Redraw();
			}
		}

		public Vector2 BrushTranslation
		{
			get
			{
				return _model.BrushTranslation;
			}
			set
			{
				if (!IsInit)
				{
					return;
				}

				_matrix.TransX = value.X;
				_matrix.TransY = value.Y;

				_model.BrushTranslation = value;
				Redraw();
			}
		}

		public BrushStretch Stretch
		{
			get
			{
				return _model?.Stretch ?? BrushStretch.Default;
			}
			set
			{
				if (!IsInit)
				{
					return;
				}

				_model.Stretch = value;
				Redraw();
			}
		}

		public void Draw(SKCanvas canvas, SKImageInfo info)
		{
			try
			{
				// While a brush is loading, the frame is left without a clear, so a half-built
				// shader is never drawn.
				if (_brushPending || _isDisposed)
				{
					return;
				}

				canvas.Clear();

				if (TemporaryHighlightColor != null )
				{
					using (var fillBrush = new SKPaint() { Color = TemporaryHighlightColor.Value })
					{
						// The highlight fills the whole surface as a rounded rect and is drawn
						// beneath the brush.
						canvas.DrawRoundRect(SKRect.Create(info.Width, info.Height), TemporaryHighlightCornerRadius, TemporaryHighlightCornerRadius, fillBrush);
					}
				}

                if (Brush == null)
				{
                    return;
				}

				// The scale applies to the canvas, so DrawPaint fills the surface with the shader
				// stretched by it. ResetMatrix then returns to pixel coordinates for the stroke.
				var scale = GetScale(info.Width, info.Height);
				canvas.Scale(scale.X, scale.Y);
				canvas.DrawPaint(_brushPaint);
				canvas.ResetMatrix();

				var halfStrokeWidth = StrokeWidth / 2;
				if (SolidColorStrokeBrush != null && halfStrokeWidth > 0)
		        {
			        // The rect is inset by half the stroke so that the whole stroke stays on the
			        // surface. For example, width 10 on 100x100 gives the rect 5,5 to 95,95.
			        canvas.DrawRect(new SKRect(halfStrokeWidth, halfStrokeWidth, info.Width - halfStrokeWidth, info.Height - halfStrokeWidth), _strokePaint);
		        }

			}
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex);
            }
        }

	    public void Reset()
		{
			_model.Reset();
			UpdateEffects();
		}

		public void Redraw()
		{
			if (_isDisposed)
			{
				return;
			}
			_requestRedraw();
		}

        public void UpdateEffectsValues()
        {
            // The previous filter is released before it is replaced; an empty effect list still
            // goes through the helper.
            _brushPaint?.ImageFilter?.Dispose();
            if(_brushPaint != null)
            {
                _brushPaint.ImageFilter = EffectControlModelValueToEffectValuesHelper.GetSkImageFilter(Effects);
            }
            Redraw();
        }

        public void UpdateEffects()
		{
			UpdateEffectsValues();
		}

		public void SetBrush(IBrushProvider brush, int width, int height)
		{
			if (!IsInit)
			{
				return;
			}

            Dbg.IsTrue(brush == null || brush is IImageBrushProvider || brush is SerializableSolidColorBrush || brush is SerializableGradientBrush || brush is SvgBrushProvider, nameof(SetBrush));

            _model.Brush = brush;
			UpdateBrush(width, height);
		}

        public async void UpdateBrush(int width, int height)
        {
            try
            {
                using (await _lock.LockAsync())
                {
                    // A load is skipped when the brush is the same instance and either it is not a
                    // linear gradient or the size matches and is positive. For example, a gradient
                    // loaded at 100x50 reloads at 200x50, while an image brush does not reload on
                    // resize.
                    if (Brush == _loadedBrush && (!(Brush is SerializableLinearGradientBrush) || _loadedSize == new Size2(width, height) && _loadedSize.Width > 0 && _loadedSize.Height > 0))
                    {
                        Redraw();
                        return;
                    }

                    this.LogInfo($"Update brush {Brush?.GetType()?.Name}");

                    _brushPending = true;

                    if (_brushPaint != null)
                    {
                        _brushPaint.Shader?.Dispose();
                        _brushPaint.Shader = null;

                        // The colour or gradient is set first; the image and SVG branches below
                        // replace the shader when they apply.
                        Brush.SetColorOrGradientBrushForSkPaint(_brushPaint, width, height);

                        // The previous bitmap stays alive until the new shader is in place and is
                        // disposed only if it was replaced.
                        var oldBitmap = Bitmap;

                        if (Brush is IImageBrushProvider providerBrush)
                        {
							Bitmap = await providerBrush.GetSKBitmap();
							
                            if (Bitmap != null)
                            {
								// Dispose can null the paint while the bitmap is awaited, so the
								// load stops here.
								if (_brushPaint == null)
								{
									return;
								}

								_brushPaint.Shader = SKShader.CreateBitmap(Bitmap, SKShaderTileMode.Repeat, SKShaderTileMode.Repeat);
							}
                        }
                        else
                        {
                            // Brushes without an image clear Bitmap, which makes GetScale return
                            // (1, 1).
                            Bitmap = null;
                        }
                        

						var svgProvider = Brush as SvgBrushProvider;
						if (svgProvider != null)
                        {
                            try
                            {
                                SKSvg? loader = new SKSvg();
                                // The SVG text is parsed as UTF-8 and its picture is tiled as the
                                // shader. If parsing fails, the error is logged and the shader set
                                // earlier stays.
                                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(svgProvider.SvgDocumentProvider.Svg)))
                                {
                                    var s = loader.Load(ms);
                                    _brushPaint.Shader = SKShader.CreatePicture(loader.Picture, SKShaderTileMode.Repeat, SKShaderTileMode.Repeat);
                                }
                            }
                            catch (Exception e)
                            {
                                Dbg.BreakAndLog(e);
                            }
                        }
						_loadedBrush = Brush;

                        _loadedSize = new Size2(width, height);
                        _brushPending = false;
                        Redraw();
                        if (oldBitmap != Bitmap) { 
                            oldBitmap?.Dispose();
                        }
                        oldBitmap = null;
                    }
                }

            }
            catch (Exception ex)
            {
                // Clearing the pending flag after a failure lets Draw paint again instead of
                // skipping every frame.
                Dbg.BreakAndLog(ex);
                _brushPending = false;
                Redraw();
            }
        }

		public void UpdateStrokeBrush()
		{
			if (StrokeState?.StrokeBrush == null)
			{
				return;
			}

			// Gradient stroke brushes are always built for a fixed 100x100 area, whatever the view
			// size.
			StrokeState.StrokeBrush.SetColorOrGradientBrushForSkPaint(_strokePaint, 100, 100);
			Redraw();
        }

		public void UpdateStrokeWidth()
		{
			if(StrokeState == null)
			{
				return;
			}
			_strokePaint.StrokeWidth = StrokeState.StrokeWidth;
			Redraw();
		}

		/// <summary>
		/// Returns the canvas scale for the brush bitmap. None and Fill stretch each axis,
		/// UniformToFill and ZoomedInToFillArea use the larger factor on both axes, and other modes
		/// use Model.BrushScale. For example, a 200x100 bitmap in a 400x400 view gives (2, 4) for
		/// Fill and (4, 4) for UniformToFill.
		/// </summary>
		public Vector2 GetScale(float width, float height)
		{
			if (Bitmap == null)
			{
                return new Vector2(1, 1);
            }
            var brushScale = new Vector2((float)width / Bitmap.Width, (float)height / Bitmap.Height);
            var generalBrushScale = new Vector2(Model.BrushScale.X, Model.BrushScale.Y);

            if (Stretch == BrushStretch.None || Stretch == BrushStretch.Fill)
            {
                generalBrushScale = brushScale;
            }
            else if (Stretch == BrushStretch.UniformToFill || Stretch == BrushStretch.ZoomedInToFillArea)
            {
                var maxScale = Math.Max(brushScale.X, brushScale.Y);
                generalBrushScale = new Vector2(maxScale, maxScale);
            }

      return generalBrushScale;
		}

		public void Dispose()
		{
			if (_isDisposed)
			{
				return;
			}

			// The flag is set first so that Draw, Redraw and the setters stop using the resources
			// released below.
			_isDisposed = true;

            Bitmap?.Dispose();
            Bitmap = null;

            _brushPaint.Shader?.Dispose();
			_brushPaint?.Dispose();
            _brushPaint = null;

            _strokePaint.Dispose();
			_strokePaint = null;
		}
    }
}
