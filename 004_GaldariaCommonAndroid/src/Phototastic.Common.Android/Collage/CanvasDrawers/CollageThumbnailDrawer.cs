/*
 * Draws a scaled outline thumbnail of a collage onto a view's canvas: a background rectangle, each
 * tile's polygon filled and stroked, and optionally a lock badge in the top-right corner. Tile
 * polygons are cached as Android Paths with the margin and scaling built in, and reused until the
 * view width changes. Tile offsets are applied by translating the canvas, and rotated tiles have
 * their points rotated before their path is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using PhototasticAndroid.Controls.CanvasDrawers;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Portable.Geometry;
using PointF = Galdaria.Common.Portable.Geometry.PointF;
using Matrix = Android.Graphics.Matrix;

namespace Phototastic.Common.Android.Collage.CanvasDrawers
{
    public class CollageThumbnailDrawer : ICanvasDrawer, ILoggable, IDisposable
    {
        /// <summary>
        /// Decoded once on first use and shared by every instance; nothing here disposes it.
        /// </summary>
        private static readonly Lazy<Bitmap> LockBitmap = new Lazy<Bitmap>(() =>
        {
            return BitmapFactory.DecodeResource(global::Android.App.Application.Context.Resources, Resource.Drawable.premium);
        }
        );

        private readonly ICollageThumbnailDrawerPaintProvider _paintProvider;
        private readonly float _strokeFactor;
        private readonly bool _showLock;
        public CollageState Collage { get; }

        public float MarginRatio { get; set; }

        private readonly List<Path> _polygons = new List<Path>();
        private int _polygonsViewWidth;

        /// <param name="strokeFactor">Overrides the stroke width (in percentage of the calculated width)</param>
        public CollageThumbnailDrawer(CollageState collage, ICollageThumbnailDrawerPaintProvider paintProvider, float strokeFactor, bool showLock)
        {
            _paintProvider = paintProvider;
            _strokeFactor = strokeFactor;
            _showLock = showLock;
            Collage = collage;

            MarginRatio = 0.1f;
        }

        public void OnDraw(Canvas canvas, View view)
        {
            int viewWidth = view.Width;

            if (view.Width <= 0 || viewWidth <= 0)
            {
                return;
            }

            // The cached paths embed the margin and scale for one width, so a new width
            // invalidates them. A change to the collage or to MarginRatio at the same width does
            // not rebuild them.
            if (viewWidth != _polygonsViewWidth)
            {
                _polygons.ForEach(p => p?.Dispose());
                _polygons.Clear();
                _polygonsViewWidth = viewWidth;
            }

            // Example: a width of 200 with ratio 0.1 gives margin 20 and collageWidth 160. A
            // stroke factor of 0.01 then yields 1.6, which is raised to the 4-pixel minimum.
            int margin = (int)(viewWidth * MarginRatio);
            int collageWidth = viewWidth - 2 * margin;
            float strokeWidth = Math.Max(collageWidth * _strokeFactor, 4);

            float wBmp = Collage.Width;
            float hBmp = Collage.Height;
            // Both stretch factors use collageWidth as the target length, for the width and the
            // height alike.
            float stretchX = collageWidth / Collage.Width;
            float stretchY = collageWidth / Collage.Height;


            // The width is set on the provider's shared stroke paint before the copy is made, so
            // the copy drawn below carries this width.
            _paintProvider.StrokePaint.StrokeWidth = strokeWidth;
            Paint outerStrokePaint = new Paint(_paintProvider.StrokePaint);

            Paint tilePaint = _paintProvider.GetNextTilePaint();

            // Background for outer-stroke
            float adjust = strokeWidth / 2f;
            // BackgroundPaint may be null. The rectangle is grown by half the stroke width on each
            // side so it lies under the outer half of the stroke.
            if (_paintProvider.BackgroundPaint != null)
            {
                canvas.DrawRect(margin - adjust, margin - adjust, margin + wBmp * stretchX + adjust, margin + hBmp * stretchY + adjust, _paintProvider.BackgroundPaint);
            }

            int i = 0;
            foreach (TileState tileState in Collage.TileStates)
            {
                // Each shape needs at least one point, because points[0] is read unconditionally.
                PointF[] points = tileState.Shape.SvgPath != null
                    ? tileState.Shape.SvgPath.Points.ToArray()
                    : tileState.Shape.Points.ToArray();


                PointF p0 = points[0];

                // The shape offset goes on the canvas rather than into the path, and it is undone
                // at the end of the iteration so offsets do not accumulate.
                canvas.Translate(tileState.ShapeBounds.X * stretchX, tileState.ShapeBounds.Y * stretchY);

                if (tileState.Rotation != 0)
                {
                    // Rotates a fresh array about the shape's center, or about the centroid
                    // including the border when the center is null.
                    points = points.ToArray();
                    RotatePoints(points, tileState.Rotation, tileState.Shape.Center ?? tileState.GetCentroidIncludingBorder());
                    p0 = points[0];
                }

                Path path;

                // The i-th cached path belongs to the i-th tile; a path is built only when none
                // exists yet at that index.
                if (i >= _polygons.Count)
                {
                    path = new Path();
                    _polygons.Add(path);

                    path.MoveTo(margin + p0.X * stretchX, margin + p0.Y * stretchY);
                    foreach (PointF point in points.Skip(1))
                    {
                        path.LineTo(margin + point.X * stretchX, margin + point.Y * stretchY);
                    }
                    path.Close();
                }

                path = _polygons[i++];

                canvas.DrawPath(path, tilePaint);
                
                
                canvas.DrawPath(path, outerStrokePaint);

                canvas.Translate(-tileState.ShapeBounds.X * stretchX, -tileState.ShapeBounds.Y * stretchY); // Move untransformed
            }

            if (_showLock)
            {
                var lockImage = LockBitmap.Value;
                // The badge side is a quarter of the view width, truncated. A width of 200 gives a
                // 50-pixel badge at (150,0)-(200,50), scaled from the whole bitmap.
                var size = (int)(view.Width / 4f);
                canvas.DrawBitmap(lockImage, new Rect(0, 0, lockImage.Width, lockImage.Height), new Rect(view.Width - size, 0, view.Width, size), null);
            }
        }

        /// <summary>
        /// Rotates the points in place by the given degrees about center: translate the center to
        /// the origin, rotate, then translate back. MapPoints needs a flat x,y array, so the
        /// coordinates are packed and then written back. Example: (10,0) rotated by 90 about (0,0)
        /// becomes (0,10).
        /// </summary>
        private static void RotatePoints(PointF[] points, float rotation, PointF center)
        {
            Matrix m = new Matrix();
            m.SetTranslate(-center.X, -center.Y);
            m.PostRotate(rotation);
            m.PostTranslate(center.X, center.Y);

            float[] values = new float[points.Length * 2];

            for (int i = 0; i < points.Length; i++)
            {
                values[i * 2] = points[i].X;
                values[i * 2 + 1] = points[i].Y;
            }

            m.MapPoints(values);

            for (int i = 0; i < points.Length; i++)
            {
                points[i].X = values[i * 2];
                points[i].Y = values[i * 2 + 1];
            }
        }

        public void Dispose()
        {
            _polygons?.ForEach(p => p?.Dispose());
        }
    }
}
