using SkiaSharp;
using Color = Android.Graphics.Color;

namespace PhototasticAndroid
{
    /// <summary>
    /// Colours of the Android drawing code (portable twin: Phototastic.Common.Constants.ColorConstants).
    /// </summary>
    public static class AndroidColorConstants
    {
        // collage template thumbnails: grey tiles on white, separated by white strokes
        public static Color CollageTemplateThumbnailTileColor => Color.Argb(255, 202, 205, 212);
        public static Color CollageTemplateThumbnailBackgroundColor => Color.White;
        public static Color CollageTemplateThumbnailStrokeColor => Color.White;
        public static Color CollageTemplateThumbnailOuterStrokeColor => Color.Argb(255, 149, 155, 172);

        // translucent adorner colour behind a selected text or sticker
        public static SKColor SelectedShapeBackgroundColor { get; } = new SKColor(222, 78, 99, 64);

        // swap adorner while a dragged photo is over another tile
        public static SKColor SwapAdornerColor { get; } = new SKColor(33, 150, 243);
    }
}
