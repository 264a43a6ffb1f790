/*
 * Supplies the fixed paints a thumbnail drawer uses to render a collage template: a fill for
 * tiles, a fill for the background and two stroke paints. All four are anti-aliased with bitmap
 * filtering and take their colors from AndroidColorConstants. Stroke widths are not set here; the
 * drawer assigns them.
 */
using Android.Graphics;
using PhototasticAndroid;
using PhototasticAndroid.Controls.CanvasDrawers;

namespace Phototastic.Common.Android.Collage.CanvasDrawers
{
    public class CollageTemplateThumbnailDrawerPaintProvider : ICollageThumbnailDrawerPaintProvider
    {
        private readonly Paint _tilePaint;

        public Paint BackgroundPaint { get; }
        public Paint StrokePaint { get; }
        /// <summary>
        /// Not part of ICollageThumbnailDrawerPaintProvider, so a drawer that uses only the
        /// interface cannot reach it.
        /// </summary>
        public Paint OuterStrokePaint { get; }

        public CollageTemplateThumbnailDrawerPaintProvider()
        {
            _tilePaint = new Paint(PaintFlags.AntiAlias | PaintFlags.FilterBitmap)
            {
                Color = AndroidColorConstants.CollageTemplateThumbnailTileColor
            };
            _tilePaint.SetStyle(Paint.Style.Fill);

            BackgroundPaint = new Paint(PaintFlags.AntiAlias | PaintFlags.FilterBitmap)
            {
                Color = AndroidColorConstants.CollageTemplateThumbnailBackgroundColor
            };
            BackgroundPaint.SetStyle(Paint.Style.Fill);

            StrokePaint = new Paint(PaintFlags.AntiAlias | PaintFlags.FilterBitmap)
            {
                Color = AndroidColorConstants.CollageTemplateThumbnailStrokeColor
            };
            StrokePaint.SetStyle(Paint.Style.Stroke);

            OuterStrokePaint = new Paint(PaintFlags.AntiAlias | PaintFlags.FilterBitmap)
            {
                Color = AndroidColorConstants.CollageTemplateThumbnailOuterStrokeColor
            };
            OuterStrokePaint.SetStyle(Paint.Style.Stroke);
        }

        /// <summary>
        /// Returns the same tile paint on every call, so all tiles share one color.
        /// </summary>
        public Paint GetNextTilePaint()
        {
            return _tilePaint;
        }
    }
}
