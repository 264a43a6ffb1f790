/*
 * Fill rules deciding which regions count as inside: even-odd, non-zero, positive or negative.
 */
namespace Galdaria.Common.Portable.Clipper
{
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };
}
