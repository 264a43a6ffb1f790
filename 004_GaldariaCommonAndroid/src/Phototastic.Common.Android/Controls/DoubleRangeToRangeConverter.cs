/*
 * Converts doubles between two ranges by narrowing them and the four bounds to float and handing
 * them to a RangeToRangeConverter built from the same bounds.
 */
namespace Phototastic.Common.Android.Controls
{
    /// <summary>
    /// <see cref="RangeToRangeConverter"/> for double values (e.g. seek bar progress 0..100 to opacity 0.5..1).
    /// </summary>
    public class DoubleRangeToRangeConverter
    {
        private readonly RangeToRangeConverter _converter;

        public DoubleRangeToRangeConverter(double minA, double maxA, double minB, double maxB)
        {
            _converter = new RangeToRangeConverter((float)minA, (float)maxA, (float)minB, (float)maxB);
        }

        public double ConvertAToB(double a)
        {
            // The input is cast to float first, so precision beyond about seven significant digits
            // is lost before the conversion.
            return _converter.ConvertAToB((float)a);
        }

        public double ConvertBToA(double b)
        {
            return _converter.ConvertBToA((float)b);
        }
    }
}
