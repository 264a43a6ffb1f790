/*
 * Draws a collage's layout as a small preview. The converter wraps the collage and a size in a
 * custom view. The view measures itself to that size's aspect and paints every tile on each draw.
 * Drawing scales collage units to the view, fills the background, then fills and outlines each
 * tile as its polygon or, lacking one, its bounding rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common.CollageModel.CollageState.Collage;
using PhototasticAndroid.Controls.CanvasDrawers;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Screens.CollageCreation
{
    /// <summary>Makes a small view of a collage layout (e.g. a stitch for the chosen photos): its tiles with their borders.</summary>
    public static class CollageDescriptionToViewConverter
    {
        /// <summary>
        /// Border width as a share of the collage's larger side. With 1000 units drawn at scale 0.3
        /// the stroke is 1000 × 0.3 × 0.02 = 6 pixels, and it is never below 2.
        /// </summary>
        private const float BorderFactor = 0.02f;

        /// <summary>A view showing the collage's tiles at the aspect of <paramref name="size"/> (the collage's own units), as high as it may be.</summary>
        public static LinearLayout ConvertWithBorder(CollageState collage, Size2F size)
        {
            return new CollageDescriptionView(Application.Context, collage, size);
        }

        private class CollageDescriptionView : LinearLayout
        {
            private readonly CollageState _collage;
            private readonly Size2F _size;
            private readonly TileCollageThumbnailDrawerPaintProvider _paints = new TileCollageThumbnailDrawerPaintProvider();

            public CollageDescriptionView(Context context, CollageState collage, Size2F size) : base(context)
            {
                _collage = collage;
                _size = size;
                // A layout view skips OnDraw by default, so drawing has to be turned on for the
                // tiles to be painted.
                SetWillNotDraw(false);
            }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            {
                var height = MeasureSpec.GetSize(heightMeasureSpec);
                // Width follows the offered height at the collage's aspect: a 300-pixel height and
                // a 4:3 size give a width of 400.
                var width = (int)(height * _size.Width / _size.Height);
                var maxWidth = MeasureSpec.GetSize(widthMeasureSpec);
                // A bounded width that is too small caps the width and recomputes the height, so
                // with 300 allowed the 4:3 example becomes 300 by 225. An unspecified width mode
                // means no limit.
                if (MeasureSpec.GetMode(widthMeasureSpec) != MeasureSpecMode.Unspecified && width > maxWidth)
                {
                    width = maxWidth;
                    height = (int)(width * _size.Height / _size.Width);
                }
                SetMeasuredDimension(width, height);
            }

            protected override void OnDraw(Canvas canvas)
            {
                base.OnDraw(canvas);
                // The smaller ratio keeps the whole collage inside the view even if the parent
                // lays it out at a different aspect than it measured.
                var scale = Math.Min(Width / _size.Width, Height / _size.Height);
                var border = _paints.StrokePaint;
                border.StrokeWidth = Math.Max(2f, Math.Max(_size.Width, _size.Height) * scale * BorderFactor);

                canvas.DrawRect(0, 0, _size.Width * scale, _size.Height * scale, _paints.BackgroundPaint);
                foreach (var tile in _collage.TileStates)
                {
                    // Shape points are relative to the tile and are shifted into collage units
                    // here. A tile without a shape passes null and falls back to its rectangle.
                    // The path is disposed after both draws.
                    using (var path = GetTilePath(tile.Shape?.Points?.Select(p => new PointF(tile.X + p.X, tile.Y + p.Y)).ToList(), tile.X, tile.Y, tile.Width, tile.Height, scale))
                    {
                        // The fill goes first so the outline stays on top of it.
                        canvas.DrawPath(path, _paints.GetNextTilePaint());
                        canvas.DrawPath(path, border);
                    }
                }
            }

            private static Path GetTilePath(List<PointF> points, float x, float y, float width, float height, float scale)
            {
                var path = new Path();
                // Fewer than three points enclose no area, so the tile's bounds are drawn as a
                // rectangle instead.
                if (points == null || points.Count < 3)
                {
                    path.AddRect(x * scale, y * scale, (x + width) * scale, (y + height) * scale, Path.Direction.Cw);
                    return path;
                }

                path.MoveTo(points[0].X * scale, points[0].Y * scale);
                foreach (var point in points.Skip(1))
                {
                    path.LineTo(point.X * scale, point.Y * scale);
                }
                path.Close();
                return path;
            }
        }
    }
}
