/*
 * An Android Skia frame layout that paints a brush with effects. It forwards nearly all of its
 * state and drawing to an SkSerializableBrushWithEffectsDrawer, whose redraw callback is this
 * view's PostInvalidate. A model set through SetBrushModel, or a size change, makes the drawer
 * reload the brush at the current pixel size. OnDraw raises BeforeDrawCallback and then lets the
 * drawer paint the surface. SetTint adds, updates or resets a TintEffectModel in the effect list.
 * Dispose runs once and releases the drawer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Controls;
using SkiaSharp.Views.Android;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Brushes.Win2dEffects;
using Galdaria.Common.Portable.Environment;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Media;
using Galdaria.Common.Uap.Controls;
using Color = Android.Graphics.Color;
using SKCanvas = SkiaSharp.SKCanvas;
using SKColor = SkiaSharp.SKColor;
using SKImageInfo = SkiaSharp.SKImageInfo;
using SKMatrix = SkiaSharp.SKMatrix;
using SKPaint = SkiaSharp.SKPaint;
using SKPaintStyle = SkiaSharp.SKPaintStyle;
using SKRect = SkiaSharp.SKRect;
using View = Android.Views.View;
using AndroidColor = Android.Graphics.Color;
using SkColor = SkiaSharp.SKColor;

using Nito.AsyncEx;

using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Platform.Extensions;
using UIColor = Galdaria.Common.Portable.Brushes.Color.SerializableSolidColorBrush;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Uap.Imaging.Effects.AssetProviders;
using SkiaSharp;
using SkiaSharp.Extended.Svg;

namespace Skia
{
	public class SkEffectsControl : SkFrameLayout, IManipulatable, IWin2DEffectsControl, IDisposable, ILoggable
	{
        public event EventHandler? BeforeDrawCallback;
        /// <summary>
        /// Drawer becomes null after Dispose, so members that forward to it must not be used
        /// afterwards.
        /// </summary>
        protected SkSerializableBrushWithEffectsDrawer Drawer { get; private set; }

        public List<IWin2DEffectModel> Effects => Drawer.Effects;

        public SKColor? TemporaryHighlightColor
		{
			get { return Drawer.TemporaryHighlightColor; }
			set { Drawer.TemporaryHighlightColor = value; }
		}

		public float TemporaryHighlightCornerRadius
		{ 
			get { return Drawer.TemporaryHighlightCornerRadius; }
			set { Drawer.TemporaryHighlightCornerRadius = value; }
		}

        #region IWin2DEffectsControl implementation

        public IHasStroke StrokeState
		{
			get { return Drawer.StrokeState; }
			set { Drawer.StrokeState = value; }
		}

    public float Blur
		{ 
			get { return Drawer.Blur; }
			set { Drawer.Blur = value; }
		}

	    public IBrushProvider Brush
	    {
		    get { return Drawer.Brush; }
		    // Width and Height are passed because the drawer builds color or gradient brushes for
		    // a specific pixel size.
		    set { Drawer.SetBrush(value, Width, Height); }
	    }

	    public Vector2 Scale
	    {
		    get { return Drawer.BrushScale; }
		    set { Drawer.BrushScale = value; }
	    }

		public Vector2 Translation
	    {
		    get { return Drawer.BrushTranslation; }
		    set { Drawer.BrushTranslation = value; }
	    }

	    public BrushStretch Stretch
	    {
		    get { return Drawer.Stretch; }
		    set { Drawer.Stretch = value; }
	    }
        #endregion

		public SkEffectsControl() : base(Android.App.Application.Context)
		{
			// The drawer requests repaints through this callback; PostInvalidate can also be
			// called from a continuation that runs off the UI thread.
			Drawer = new SkSerializableBrushWithEffectsDrawer(() => PostInvalidate());
			// Layouts skip their own drawing by default, so this is needed for OnDraw to run.
			SetWillNotDraw(false);
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);

			// The drawer reloads a linear gradient only when the size differs from the last loaded
			// size; other brushes that are already loaded only get a redraw.
			Drawer.UpdateBrush(w, h);
		}

		public void SetBrushModel(SerializableBrushWithEffect model)
		{
			Drawer.SetBrushModel(model);
			// The model is set first so that UpdateBrush loads the new model's brush.
			Drawer.UpdateBrush(Width, Height);
		}

		protected override void OnDraw(SkiaSharp.SKSurface? surface, SKImageInfo info)
		{
			base.OnDraw(surface, info);
            // After Dispose, Drawer is null, so drawing stops here.
            if (_isDisposed)
            {
                return;
            }

			BeforeDrawCallback?.Invoke(this, EventArgs.Empty);
            // The canvas is disposed once the drawer has finished with it.
            using (var canvas = surface!.Canvas)
            {
                Drawer.Draw(canvas, info);
            }
        }

		public void Reset()
		{
			Drawer.Reset();
		}

		public void Redraw()
		{
			Drawer.Redraw();
		}

		public void UpdateEffectsValues()
		{
			Drawer.UpdateEffectsValues();
		}

		public void UpdateEffects()
		{
			Drawer.UpdateEffects();
		}

		public void UpdateBrush()
		{
			Drawer.UpdateBrush(Width, Height);
		}

        public virtual void UpdateStrokeBrush()
        {
            Drawer.UpdateStrokeBrush();
        }

        public void UpdateStrokeWidth()
        {
            Drawer.UpdateStrokeWidth();
        }

        /// <summary>
        /// The brush colour becomes the tint, except for black or null, which reset any existing
        /// tint instead. For example, passing red when there is no tint adds a TintEffectModel and
        /// sets it to red; passing null leaves the list unchanged and resets the tint if one
        /// exists.
        /// </summary>
        public void SetTint(UIColor colorBrush)
        {
            var tintEffect = Effects.FirstOrDefault((e) => e is TintEffectModel ) as TintEffectModel;
            if (colorBrush != null)
            {
                if (tintEffect == null)
                {
                    tintEffect = new TintEffectModel();
                    Effects.Add(tintEffect);
                }
            }


            if (tintEffect != null && colorBrush != null && colorBrush.Color != Galdaria.Common.Portable.Media.Color.Black)
            {
                tintEffect.Color = colorBrush.Color;
            }
            else
            {
                tintEffect?.Reset();
            }


            // Rebuilds the drawer's image filter so that the changed tint is drawn.
            Drawer.UpdateEffects();
        }

        public bool HitTest(PointF point)
        {
            // Bounds are inclusive and in view coordinates, so (Width, Height) counts as a hit.
            var result = point.X >= 0 && point.Y >= 0 && point.X <= Width && point.Y <= Height;
            return result;
        }


        private bool _isDisposed;
        /// <summary>
        /// The flag makes repeated calls harmless, and OnDraw checks it. Because of new, this runs
        /// only when the call is made through this type or through IDisposable.
        /// </summary>
        public new void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            base.Dispose();

            Drawer?.Dispose();
            Drawer = null;
        }

    }
}
