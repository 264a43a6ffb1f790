/*
 * An 8-bit ARGB colour that serializes through protobuf, compares all four channels and prints as
 * hex. The named colours are built anew through FromArgb on each access.
 */
using System;
using ProtoBuf;

namespace Galdaria.Common.Portable.Media
{
    /// <summary>
    /// A portable ARGB colour with 8 bits per channel.
    /// </summary>
    [ProtoContract]
    public struct Color : IEquatable<Color>
    {
        [ProtoMember(1)]
        public byte A;

        [ProtoMember(2)]
        public byte R;

        [ProtoMember(3)]
        public byte G;

        [ProtoMember(4)]
        public byte B;

        /// <summary>
        /// The constructor takes alpha last, while FromArgb takes it first; mixing the two up swaps
        /// channels.
        /// </summary>
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public static Color FromArgb(int a, int r, int g, int b)
        {
            // Each int is cast to byte and keeps only its low 8 bits: 300 becomes 44 and -1
            // becomes 255.
            return new Color((byte)r, (byte)g, (byte)b, (byte)a);
        }

        public static Color Transparent => FromArgb(0, 255, 255, 255);
        public static Color Black => FromArgb(255, 0, 0, 0);
        public static Color White => FromArgb(255, 255, 255, 255);
        public static Color Gray => FromArgb(255, 128, 128, 128);
        public static Color Blue => FromArgb(255, 0, 0, 255);
        public static Color GreenYellow => FromArgb(255, 173, 255, 47);

        public static bool operator ==(Color left, Color right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Color left, Color right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Color other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Packs the four channels into one int, so distinct colours never share a hash; White
            // gives 0xFFFFFFFF, which is -1.
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public override string ToString()
        {
            // Alpha comes first, e.g. GreenYellow prints "#FFADFF2F".
            return $"#{A:X2}{R:X2}{G:X2}{B:X2}";
        }
    }
}
