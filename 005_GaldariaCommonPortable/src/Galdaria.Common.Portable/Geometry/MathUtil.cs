/*
 * Clamps a float into a range.
 */
namespace Galdaria.Common.Portable.Geometry
{
    public static class MathUtil
    {
        public static float Clamp(float value, float min, float max)
        {
            // NaN passes through unchanged; if min > max, 4 in (5, 3) gives 5.
            return value < min ? min : value > max ? max : value;
        }
    }
}
