using System;

namespace Galdaria.Common.Portable.Extensions
{
    public static class NumericExtensions
    {
        /// <summary>
        /// e.g. 1e-7f counts as zero, so it is not bigger than zero.
        /// </summary>
        private const float ZeroTolerance = 1e-6f;

        /// <summary>True for a value above zero (values within float noise of zero count as zero).</summary>
        public static bool IsBiggerZero(this float value)
        {
            return value > ZeroTolerance;
        }

        /// <summary>True for a finite number (not NaN, not infinite).</summary>
        public static bool IsRealNumber(this float value)
        {
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public static long ToUnixTime(this DateTime dateTime)
        {
            // Unspecified-kind times are treated as local by ToUniversalTime.
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();
        }
    }
}
