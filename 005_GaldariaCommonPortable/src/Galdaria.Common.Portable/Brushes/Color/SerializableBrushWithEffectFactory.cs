namespace Galdaria.Common.Portable.Brushes.Color
{
    public static class SerializableBrushWithEffectFactory
    {
        /// <summary>
        /// A brush (sticker, frame, text background...) stretched to fill its shape.
        /// </summary>
        public static SerializableBrushWithEffect GetBrushWithFill(IBrushProvider brush)
        {
            return new SerializableBrushWithEffect(brush) { Stretch = BrushStretch.Fill };
        }

        /// <summary>
        /// A collage background: images cover the whole collage keeping their aspect.
        /// </summary>
        public static SerializableBrushWithEffect GetBackgroundBrush(IBrushProvider brush)
        {
            return new SerializableBrushWithEffect(brush) { Stretch = BrushStretch.UniformToFill };
        }
    }
}
