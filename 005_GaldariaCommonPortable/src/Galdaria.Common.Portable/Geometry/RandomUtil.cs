/*
 * An extension on Random that scales NextDouble's [0,1) value into a float range; e.g. min 2, max
 * 6 and a draw of 0.5 give 4.
 */
using System;

namespace Galdaria.Common.Portable.Geometry
{
    public static class RandomUtil
    {
        /// <summary>A random float in [min, max).</summary>
        public static float NextFloat(this Random random, float min, float max)
        {
            return min + (float) random.NextDouble() * (max - min);
        }
    }
}
