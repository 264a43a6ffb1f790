using Galdaria.Common.Portable.Brushes.Color;

namespace Galdaria.Common.Portable.Brushes
{
    public static class BrushProviderExtensions
    {
        /// <summary>
        /// True for a solid colour or a gradient, i.e. a brush that paints without an image.
        /// </summary>
        public static bool IsColorBrush(this IBrushProvider brush)
        {
            return brush is SerializableSolidColorBrush || brush is SerializableGradientBrush;
        }
    }
}
