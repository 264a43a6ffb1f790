/*
 * A fixed-size Android image button that sits on an adorned shape inside a collage.
 * HandleShapeChanged runs on the app dispatcher: it asks the aligner to position the button, then
 * scales it by the inverse of the enclosing ZoomLayout's scale so it keeps the same on-screen size
 * while zooming. Once Dispose sets a flag, callbacks already queued exit without touching the
 * view.
 */
using System;
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using PhototasticAndroid.Extensions;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Phototastic.Common.Controls;
using Phototastic.Common.CollageControls.Adorners;
using Phototastic.Common.Environment;
using PhototasticAndroid.Screens.CollageCreation;
using PointF = Galdaria.Common.Portable.Geometry.PointF;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements
{
    public class AdornerButtonView : ImageView, IAdornerElement, IControlProvider, IManipulatable
    {
        private ZoomLayout _zoomLayout;
        private float _inverseZoom;
        private bool _isDisposed;
        protected IContainedShapeWithState AdornedShape;
        protected AdornerButtonAligner Aligner;
        protected float AdornerButtonSize => DisplayUnitsHelper.DpToIntPixels(SizeConstants.Android.AdornerButtonSizeInDp);


        public event EventHandler ShapeChanged;
        public object Control => this;

        public object ManipulationContainer => this;

        /// <summary>
        /// Midpoint of the button from its translation plus half its pixel size; for example, a 48
        /// px button at translation (100, 200) gives (124, 224).
        /// </summary>
        public Vector2 Center => new Vector2(TranslationX + AdornerButtonSize / 2, TranslationY + AdornerButtonSize / 2);

        public IControlProvider GetControlProvider()
        {
            return this;
        }
        public ICompositeShape ParentShape { get; }

        public AdornerButtonView(ICompositeShape parent, IContainedShapeWithState adornedShape, AdornerButtonAligner aligner) : base(Application.Context)
        {
            AdornedShape = adornedShape;
            ParentShape = parent;
            Aligner = aligner;
            Aligner = aligner;
            this.SetViewGroupSize((int)AdornerButtonSize, (int) AdornerButtonSize);
        }

        /// <summary>
        /// Expects a point in the view's own coordinates. Edges count as inside.
        /// </summary>
        public bool HitTest(PointF point)
        {
            var pointInCanvas = point;
            return pointInCanvas.X >= 0 && pointInCanvas.Y >= 0 && pointInCanvas.X <= Width && pointInCanvas.Y <= Height;
        }

        public void HandleShapeChanged()
        {
            CommonAppEnvironment.Current.Dispatcher.Invoke(() =>
            {
                if (AdornedShape == null) return;

                // Guards against callbacks queued before Dispose that run after it.
                if (_isDisposed) return;

                try
                {
                    Aligner.AlignButtonToAdornedShape(AdornedShape, this);

                    if (_zoomLayout == null)
                    {
                        // Looked up lazily and cached. While no ZoomLayout ancestor is found, the
                        // field stays null and the lookup repeats on the next call.
                        _zoomLayout = this.GetParentForView<ZoomLayout>();
                    }
                    // Cancels the zoom, so a layout scale of 2 gives 0.5. With no layout, the
                    // scale is 1.
                    _inverseZoom = 1 / (_zoomLayout?.Scale ?? 1);

                    ScaleX = ScaleY = _inverseZoom;
                }
                catch (ObjectDisposedException ex)
                {
                    Dbg.BreakAndLog(ex, "HandleShapeChanged");
                }
            });
        }

        /// <summary>
        /// Hides rather than overrides the base method, so the flag is set only when Dispose is
        /// called through this type.
        /// </summary>
        public new void Dispose()
        {
            _isDisposed = true;
            base.Dispose();
        }
    }
}
