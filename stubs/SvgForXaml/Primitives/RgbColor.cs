// Stands in for Bravador.SvgForXaml's RgbColor: an opaque colour of an SVG paint.
namespace Bravador.SvgForXaml.Primitives
{
    public class RgbColor
    {
        public RgbColor(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }
    }
}
