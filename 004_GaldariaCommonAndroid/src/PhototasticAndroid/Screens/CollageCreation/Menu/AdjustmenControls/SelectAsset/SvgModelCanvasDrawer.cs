/*
 * Builds one Android path from all the paths of an SVG model once, in the constructor, and fills
 * it on every draw. The shape is centred in the view and scaled so that the model's longer side
 * spans the view's shorter side, less a margin at both ends. The canvas transform is reversed
 * after drawing.
 */
using System;
using Android.Graphics;
using Android.Views;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable.Imaging.Svg.Proto;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.SelectAsset
{
    /// <summary>
    /// Draws the filled outline of an SVG shape (a tile mask) centred in the view, keeping its aspect.
    /// </summary>
    public class SvgModelCanvasDrawer : ICanvasDrawer
    {
        /// <summary>
        /// Share of the view's shorter side left free on each side: 0.1 leaves 80% for the shape.
        /// </summary>
        private const float MarginRatio = 0.1f;

        private readonly SvgModel _svg;
        private readonly DefaultAndroidPathDefinition _pathDefinition = new DefaultAndroidPathDefinition();
        private readonly Paint _paint = new Paint(PaintFlags.AntiAlias);

        public SvgModelCanvasDrawer(SvgModel svg)
        {
            _svg = svg;

            // each path starts a figure of its own in the one Android path
            foreach (var svgPath in svg.Paths)
                svgPath.ApplyPath(_pathDefinition);

            _paint.SetStyle(Paint.Style.Fill);
            _paint.Color = AndroidColorConstants.CollageTemplateThumbnailTileColor;
        }

        public void OnDraw(Canvas canvas, View view)
        {
            // A zero model side would make the scale a division by zero, and a zero-sized view has
            // nothing to show.
            if (view.Width <= 0 || view.Height <= 0 || _svg.Width <= 0 || _svg.Height <= 0)
                return;

            // E.g. a 200x100 view and a 50x25 model: available = 100 * 0.8 = 80, scale = 80 / 50 =
            // 1.6, so the shape is 80x40, dx = (200 - 80) / 2 = 60 and dy = (100 - 40) / 2 = 30.
            var available = Math.Min(view.Width, view.Height) * (1 - 2 * MarginRatio);
            var scale = available / Math.Max(_svg.Width, _svg.Height);
            var dx = (view.Width - _svg.Width * scale) / 2;
            var dy = (view.Height - _svg.Height * scale) / 2;

            canvas.Translate(dx, dy);
            canvas.Scale(scale, scale);
            canvas.DrawPath(_pathDefinition.Path, _paint);
            // Undoes the scale and then the translation, in reverse order of applying them.
            canvas.Scale(1 / scale, 1 / scale);
            canvas.Translate(-dx, -dy);
        }
    }
}
