/*
 * A protobuf-serializable pair of floats with a length, component-wise arithmetic, exact equality
 * and a 2D affine transform through a Matrix. PointF converts to and from it implicitly.
 */
using System;
using System.Globalization;
using ProtoBuf;

namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A two component vector of floats (translations, scales, sizes).
    /// </summary>
    [ProtoContract]
    public struct Vector2 : IEquatable<Vector2>
    {
        [ProtoMember(1)]
        public float X;

        [ProtoMember(2)]
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float Length()
        {
            // Euclidean length; (3,4) gives 5.
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        /// <summary>
        /// Transforms a point by the matrix (row vector times matrix, then divided by w).
        /// </summary>
        public static Vector2 TransformCoordinate(Vector2 coordinate, Matrix transform)
        {
            // Only the affine 2D part of the matrix is read: x' = x*M11 + y*M21 + M41 and y' =
            // x*M12 + y*M22 + M42. Example: M11 = M22 = 2, M41 = 10 and the rest 0 maps (1,1) to
            // (12,2).
            var x = coordinate.X * transform.M11 + coordinate.Y * transform.M21 + transform.M41;
            var y = coordinate.X * transform.M12 + coordinate.Y * transform.M22 + transform.M42;
            return new Vector2(x, y);
        }

        public static Vector2 operator +(Vector2 left, Vector2 right)
        {
            return new Vector2(left.X + right.X, left.Y + right.Y);
        }

        public static Vector2 operator *(Vector2 value, float scale)
        {
            return new Vector2(value.X * scale, value.Y * scale);
        }

        public static Vector2 operator *(float scale, Vector2 value)
        {
            return value * scale;
        }

        public static Vector2 operator /(Vector2 value, float scale)
        {
            // This is float division, so a zero scale gives infinity or NaN rather than an
            // exception.
            return new Vector2(value.X / scale, value.Y / scale);
        }

        public static Vector2 operator /(Vector2 left, Vector2 right)
        {
            // Divides each component by its partner: (6,8)/(2,4) gives (3,2).
            return new Vector2(left.X / right.X, left.Y / right.Y);
        }

        public bool Equals(Vector2 other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Uses the same hash scheme as PointF, so a point and the vector converted from it
            // hash alike.
            return (X.GetHashCode() * 397) ^ Y.GetHashCode();
        }

        public override string ToString()
        {
            // Invariant culture, e.g. "X:1.5 Y:2" on any locale.
            return string.Format(CultureInfo.InvariantCulture, "X:{0} Y:{1}", X, Y);
        }
    }
}
