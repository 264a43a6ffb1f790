/*
 * Mutable shadow settings: an on/off switch, a color and five float parameters whose units are
 * left to implementations.
 */
using Galdaria.Common.Portable.Media;

namespace Phototastic.Common.CollageControls
{
    public interface IShadow
    {
        bool IsEnabled { get; set; }

        float Opacity { get; set; }
        float Direction { get; set; }
        float Offset { get; set; }
        float BlurRadius { get; set; }
        float Scale { get; set; }

        Color Color { get; set; }
    }
}
