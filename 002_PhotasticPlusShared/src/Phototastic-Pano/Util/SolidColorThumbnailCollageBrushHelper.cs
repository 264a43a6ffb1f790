/*
 * Supplies collage thumbnails with solid-colour brushes, always using the one fixed opaque colour
 * held in _color.
 */
using System.Collections.Generic;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Media;

namespace Phototastic.Util
{
    public class SolidColorThumbnailCollageBrushHelper : IBrushesProvider
    {
        private readonly Color _color = Color.FromArgb(255, 125, 125, 132);

        public IBrushProvider GetNextBrush()
        {
            return new SerializableSolidColorBrush {Color = _color};
        }

        public List<IBrushProvider> GetNextBrushes(int numBrushes)
        {
            var brushes = new List<IBrushProvider>();
            // One brush is created and the same instance is added numBrushes times, so all entries
            // share it. Zero or a negative count returns an empty list.
            var brush = GetNextBrush();
            for (int i = 0; i < numBrushes; ++i)
            {
                brushes.Add(brush);
            }
            return brushes;
        }
    }
}
