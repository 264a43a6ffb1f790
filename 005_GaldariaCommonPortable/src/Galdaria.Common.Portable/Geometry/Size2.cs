/*
 * An integer width and height with value equality and hashing, so it works as a dictionary key,
 * and it prints as text like "1920x1080".
 */
using System;

namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A size in whole pixels.
    /// </summary>
    public struct Size2 : IEquatable<Size2>
    {
        public int Width;

        public int Height;

        public Size2(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public static bool operator ==(Size2 left, Size2 right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Size2 left, Size2 right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Size2 other)
        {
            return Width == other.Width && Height == other.Height;
        }

        public override bool Equals(object obj)
        {
            return obj is Size2 other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Example: 2x3 hashes to (2*397)^3 = 794^3 = 793. Large widths wrap around in the
            // default unchecked arithmetic.
            return (Width * 397) ^ Height;
        }

        public override string ToString()
        {
            return Width + "x" + Height;
        }
    }
}
