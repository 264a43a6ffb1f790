/*
 * Keeps the transform that maps a tile's texture (a bitmap) into its view, holding it both as an
 * Android Matrix and as a copied SKMatrix that drawing reads. Gestures change it by relative
 * translate and scale steps, and helpers reset it to fill, cover-and-center, or animate it back
 * inside the viewport. Animation uses an Android ObjectAnimator on the "ImageMatrix" property,
 * which reaches this object through the Java-exported setImageMatrix and getImageMatrix. After
 * each change the SKMatrix copy is refreshed and the view is invalidated.
 */
using System;
using Android.Animation;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Java.Interop;
using Phototastic.Common;
using SkiaSharp;
using SkiaSharp.Views.Android;
using Galdaria.Common.Platform.Animation;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Math = System.Math;
using Object = Java.Lang.Object;
using PointF = Galdaria.Common.Portable.Geometry.PointF;
using Matrix = Android.Graphics.Matrix;

namespace PhototasticAndroid.Controls.CollageControls.Tile
{
    /// <summary>
    /// Derives from Java.Lang.Object so the ObjectAnimator can find the exported accessor methods
    /// by name on the Java side.
    /// </summary>
    public class TexCoordCalculator : Object, ILoggable, IDisposable
    {
        private readonly View _view;

        public Matrix ImageMatrix { get; set; }
        /// <summary>
        /// Only refreshed by CopyToSkMatrix and SetMatrixValues; edits to ImageMatrix are not seen
        /// here until one of them runs.
        /// </summary>
        public SKMatrix _matrix;
        public Vector2 Translation;
        private ObjectAnimator _runningAnimation;
        private bool _animationCancelled;

        public bool HasBitmap => Bitmap != null;
        public SKBitmap Bitmap { get; set; }
        public Color? Color { get; set; }

        public bool IsInit => _view.Width > 0 && _view.Height > 0 && (Color.HasValue || Bitmap != null);

        public Vector2 FillViewportScale => new Vector2((float)_view.Width / TextureDimensions.X, (float)_view.Height / TextureDimensions.Y);

        /// <summary>
        /// Taking the larger per-axis ratio makes the uniformly scaled texture cover the viewport
        /// on both axes; a 600x200 texture in a 300x200 view gives (0.5, 1.0), so 1.0 is used.
        /// </summary>
        public float FitViewportScale => Math.Max(FillViewportScale.X, FillViewportScale.Y);

        public float Scale { get; private set; }
        /// <summary>
        /// Each axis is kept between MaxTranslation and 0; with a 1000-pixel-wide texture at Scale
        /// 0.5 in a 300-pixel view the bound is -200, so -250 becomes -200 and 10 becomes 0.
        /// </summary>
        public Vector2 ClampedTranslation => new Vector2(Math.Min(0, Math.Max(Translation.X, MaxTranslation.X)), Math.Min(0, Math.Max(Translation.Y, MaxTranslation.Y)));
        public Vector2 TextureDimensions => new Vector2(Bitmap.Width, Bitmap.Height);
        public Vector2 MaxTranslation => TextureDimensions * -Scale + ViewportSize;

        private Vector2 ViewportSize => new Vector2(_view.Width, _view.Height);

        public TexCoordCalculator(View view)
        {
            _view = view;
            ImageMatrix = new Matrix();
        }

        /// <summary>
        /// Runtime-facing constructor for wrapping an existing Java instance; here no view is set,
        /// so Redraw skips invalidation.
        /// </summary>
        public TexCoordCalculator(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            ImageMatrix = new Matrix();
        }

        readonly float[] _values = new float[9];

        [Export("setImageMatrix")]
        public void setImageMatrix(Matrix m)
        {
            // Animator frames may still arrive after CancelRunningAnimation because the actual
            // cancel is posted to the UI thread; this flag turns those frames into no-ops.
            if (_animationCancelled)
            {
                return;
            }

            m.GetValues(_values);
            ImageMatrix.SetValues(_values);
            Redraw();
        }

        [Export("getImageMatrix")]
        public Matrix getImageMatrix()
        {
            return ImageMatrix;
        }

        public Vector2 GetCenterTranslation(float scale)
        {
            // The result is divided by scale because SetTranslateAndScale post-translates and then
            // scales about the origin, which multiplies the translation by scale, leaving the
            // texture centred when that scale step is accepted.
            return (TextureDimensions * -scale + ViewportSize) / 2 / scale;
        }

        public void SetMatrixValues(float[] values)
        {
            ImageMatrix.SetValues(values);
            _matrix.Values = values;
        }

        public void DeltaTranslateAndScale(Vector2 trans, Vector2 scale, PointF? scaleCenter)
        {
            if (!IsInit || !HasBitmap)
            {
                return;
            }

            ImageMatrix.PostTranslate(trans.X, trans.Y);

            // The translation above is applied even when the scale is rejected below.
            if (scale.X != 1 || scale.Y != 1)
            {
                var currentMatrix = ImageMatrix.ToSKMatrix();
                var viewportPixelRatio = new Vector2(
                    currentMatrix.ScaleX * scale.X, // window pixels / texture pixels
                    currentMatrix.ScaleY * scale.Y);

                // The zoom ceiling is four times the per-axis ratio at which the texture exactly
                // fills the viewport; for a 400x400 view and an 800x800 bitmap it is 2, so a
                // current scale of 1.8 pinched by 1.2 (2.16) is refused.
                var maxZoom = ViewportSize / new Vector2(Bitmap.Width, Bitmap.Height) * 4;

                //only apply scaling if it doesn't zoom in too much
                if (Math.Min(viewportPixelRatio.X, viewportPixelRatio.Y) > 0.1)
                {
                    if (viewportPixelRatio.X < maxZoom.X || viewportPixelRatio.Y < maxZoom.Y)
                    {
                        if (scaleCenter != null) ImageMatrix.PostScale(scale.X, scale.Y, scaleCenter.Value.X, scaleCenter.Value.Y);
                        else ImageMatrix.PostScale(scale.X, scale.Y);
                    }
                }
            }

            Redraw();
        }

        public void DeltaTranslateAndScale(Vector2 trans, float scale, PointF? scaleCenter)
        {
            DeltaTranslateAndScale(trans, new Vector2(scale, scale), scaleCenter);
        }

        public void SetTranslateAndScale(Vector2 trans, float scale, PointF? scaleCenter = null)
        {
            ImageMatrix.Reset();
            DeltaTranslateAndScale(trans, scale, scaleCenter);
        }

        public void ReadbackTranslateAndScale()
        {
            ImageMatrix.GetValues(_values);
            // Reads the Android 3x3 row-major values: index 0 is x scale, 2 and 5 are x and y
            // translation; Scale tracks x only.
            Scale = _values[0];
            Translation.X = _values[2];
            Translation.Y = _values[5];
        }

        public void CancelRunningAnimation()
        {
            // Set at once on the calling thread, while the animator itself is cancelled later on
            // the UI thread.
            _animationCancelled = true;
            RunOnUiThread.Run(() =>
            {
                var animation = _runningAnimation;
                _runningAnimation = null;
                animation?.Cancel();
            });
        }

        public void AnimateTextureToBounds()
        {
            if (!IsInit || !HasBitmap) { return; }

            _animationCancelled = false;

            ReadbackTranslateAndScale();

            var newMatrix = new Matrix();

            var scale = Math.Max(FitViewportScale, Scale);
            var correctTranslation = ClampedTranslation;

            // Translate followed by PreScale maps a texture point p to scale*p + translation, the
            // same form ReadbackTranslateAndScale reads back.
            newMatrix.SetTranslate(correctTranslation.X, correctTranslation.Y);
            newMatrix.PreScale(scale, scale);

            // MatrixEvaluator interpolates from the current matrix to the target, and each frame
            // calls the exported setImageMatrix.
            _runningAnimation = ObjectAnimator.OfObject(this, "ImageMatrix", new MatrixEvaluator(),
                                                        ImageMatrix, newMatrix);
            _runningAnimation.SetDuration(GlobalConstants.TileTextureAnimationDurationInMillis);
            _runningAnimation.Start();
        }

        public void FillViewportWithImage()
        {
            if (!IsInit || !HasBitmap) { return; }

            CancelRunningAnimation();
            ReadbackTranslateAndScale();

            var scale = FillViewportScale;
            ImageMatrix.Reset();
            // Scales each axis separately so the texture stretches exactly to the view size with
            // no translation.
            ImageMatrix.SetScale(scale.X, scale.Y);

            Redraw();
        }

        public void FitAndCenterImage()
        {
            if (!IsInit || !HasBitmap) { return; }

            CancelRunningAnimation();
            ReadbackTranslateAndScale();

            var viewportScale = FitViewportScale;
            var translation = GetCenterTranslation(viewportScale);
            SetTranslateAndScale(translation, viewportScale);

            Redraw();
        }

        public new void Dispose()
        {
            // Hides the Java.Lang.Object Dispose so the bitmap is released along with the Java
            // peer.
            base.Dispose();
            Bitmap?.Dispose();
            Bitmap = null;
        }

        private void Redraw()
        {
            CopyToSkMatrix();
            _view?.PostInvalidate();
        }

        private void CopyToSkMatrix()
        {
            ImageMatrix.GetValues(_values);
            _matrix.Values = _values;
        }
    }
}
