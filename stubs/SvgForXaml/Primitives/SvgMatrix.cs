// Stands in for Bravador.SvgForXaml's SvgMatrix: the SVG matrix [a c e; b d f; 0 0 1],
// which maps (x, y) to (a x + c y + e, b x + d y + f).
namespace Bravador.SvgForXaml.Primitives
{
    public class SvgMatrix
    {
        public static SvgMatrix Identity => new SvgMatrix(1, 0, 0, 1, 0, 0);

        public SvgMatrix(double a, double b, double c, double d, double e, double f)
        {
            A = a; B = b; C = c; D = d; E = e; F = f;
        }

        public double A { get; }
        public double B { get; }
        public double C { get; }
        public double D { get; }
        public double E { get; }
        public double F { get; }

        /// <summary>This matrix times <paramref name="second"/>: <paramref name="second"/> is applied to a point first.</summary>
        public SvgMatrix Multiply(SvgMatrix second)
        {
            return new SvgMatrix(
                A * second.A + C * second.B,
                B * second.A + D * second.B,
                A * second.C + C * second.D,
                B * second.C + D * second.D,
                A * second.E + C * second.F + E,
                B * second.E + D * second.F + F);
        }
    }
}
