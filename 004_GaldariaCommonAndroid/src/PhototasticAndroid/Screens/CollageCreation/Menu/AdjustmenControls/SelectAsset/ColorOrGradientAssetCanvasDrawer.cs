using Android.Graphics;
using Android.Views;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Brushes;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.SelectAsset
{
    /// <summary>
    /// Fills the whole view with a colour or gradient brush (the swatch of a colour asset).
    /// </summary>
    public class ColorOrGradientAssetCanvasDrawer : ICanvasDrawer
    {
        private readonly IBrushProvider _brush;
        private readonly float _cornerRadius;
        private readonly Paint _paint = new Paint(PaintFlags.AntiAlias);
        /// <summary>
        /// -1 makes the first draw with a real height build the gradient.
        /// </summary>
        private int _gradientHeight = -1;

        /// <param name="cornerRadius">Radius of the swatch's corners in pixels; 0 for a plain rectangle.</param>
        public ColorOrGradientAssetCanvasDrawer(IBrushProvider brush, float cornerRadius)
        {
            _brush = brush;
            _cornerRadius = cornerRadius;
            _paint.SetStyle(Paint.Style.Fill);
            // Black when the brush has no solid colour.
            _paint.Color = brush.GetSolidColor() ?? Color.Black;
        }

        public void OnDraw(Canvas canvas, View view)
        {
            // An unsized view draws nothing and leaves the cached height unchanged.
            if (view.Width <= 0 || view.Height <= 0)
                return;

            // The gradient depends only on height, so width changes do not rebuild it.
            if (_gradientHeight != view.Height)
            {
                _brush.UpdateGradient(_paint, view.Height);
                _gradientHeight = view.Height;
            }

            if (_cornerRadius > 0)
                canvas.DrawRoundRect(new RectF(0, 0, view.Width, view.Height), _cornerRadius, _cornerRadius, _paint);
            else
                canvas.DrawRect(0, 0, view.Width, view.Height, _paint);
        }
    }
}
