/*
 * Read-only stroke description: a brush provider and a float width.
 */
using Galdaria.Common.Portable.Brushes;

namespace Phototastic.Common.CollageModel.CollageState.Collage
{
    public interface IHasStroke
    {
        IBrushProvider StrokeBrush { get; }
        float StrokeWidth { get; }
    }
}
