/*
 * A protobuf-serializable 2D point of floats that converts to and from Vector2 implicitly in both
 * directions. Equality compares the components exactly, and text output does not depend on the
 * culture. Add offsets a point component by component, and MakeVector2 gives the difference
 * between two points as a Vector2.
 */
using System;
using System.Globalization;
using ProtoBuf;

namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A point of floats; converts to and from <see cref="Vector2"/>.
    /// </summary>
    [ProtoContract]
    public struct PointF : IEquatable<PointF>
    {
        [ProtoMember(1)]
        public float X;

        [ProtoMember(2)]
        public float Y;

        /// <summary>
        /// The double arguments are narrowed to float, so any precision beyond float is lost. Add
        /// and the conversion from Vector2 pass floats through here unchanged.
        /// </summary>
        public PointF(double x, double y)
        {
            X = (float)x;
            Y = (float)y;
        }

        public PointF Add(PointF offset)
        {
            return new PointF(X + offset.X, Y + offset.Y);
        }

        /// <summary>
        /// The vector that leads from this point to <paramref name="to"/>.
        /// </summary>
        public Vector2 MakeVector2(PointF to)
        {
            // Example: from (1,2) to (4,6) gives the vector (3,4).
            return new Vector2(to.X - X, to.Y - Y);
        }

        public Vector2 ToVector2()
        {
            return new Vector2(X, Y);
        }

        public static implicit operator Vector2(PointF point)
        {
            return new Vector2(point.X, point.Y);
        }

        public static implicit operator PointF(Vector2 vector)
        {
            return new PointF(vector.X, vector.Y);
        }

        public static bool operator ==(PointF left, PointF right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PointF left, PointF right)
        {
            return !left.Equals(right);
        }

        public bool Equals(PointF other)
        {
            // Exact float comparison with no tolerance, so points that differ only by rounding are
            // unequal.
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is PointF other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (X.GetHashCode() * 397) ^ Y.GetHashCode();
        }

        public override string ToString()
        {
            // Invariant culture keeps the dot as the decimal separator, e.g. "1.5, 2" on any
            // locale.
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", X, Y);
        }
    }
}
