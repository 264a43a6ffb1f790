/*
 * Paints for a collage thumbnail drawer: a per-tile fill, an optional background and a stroke.
 */
using Android.Graphics;
using JetBrains.Annotations;

namespace PhototasticAndroid.Controls.CanvasDrawers
{
    public interface ICollageThumbnailDrawerPaintProvider
    {
        Paint GetNextTilePaint();
        [CanBeNull]
        Paint BackgroundPaint { get; }
        Paint StrokePaint { get; }
    }
}
