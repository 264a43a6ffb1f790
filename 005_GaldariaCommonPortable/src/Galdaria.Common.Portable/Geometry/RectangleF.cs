/*
 * A mutable float rectangle stored as origin and size, with edge properties derived from these
 * four fields.
 */
using System.Globalization;

namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// A rectangle of floats; Left/Top move the origin, Right/Bottom change the size.
    /// </summary>
    public struct RectangleF
    {
        public float X;

        public float Y;

        public float Width;

        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float Left
        {
            get { return X; }
            // Moving the left edge keeps Width, so Right moves with it: X 10, Width 5, then Left =
            // 12 gives Right 17.
            set { X = value; }
        }

        public float Top
        {
            get { return Y; }
            set { Y = value; }
        }

        public float Right
        {
            get { return X + Width; }
            // Setting Right keeps X and recomputes Width: with X 10, setting Right to 20 gives
            // Width 10, and a value left of X gives a negative width.
            set { Width = value - X; }
        }

        public float Bottom
        {
            get { return Y + Height; }
            set { Height = value - Y; }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "X:{0} Y:{1} Width:{2} Height:{3}", X, Y, Width, Height);
        }
    }
}
