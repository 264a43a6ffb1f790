/*
 * Lists the ways a brush's content can be stretched to fill its target area.
 */
namespace Galdaria.Common.Portable.Brushes.Color
{
    public enum BrushStretch
    {
        None,

        Fill,

        UniformToFit,

        Default,

        UniformToFill,

        ZoomedInToFillArea
    }
}
