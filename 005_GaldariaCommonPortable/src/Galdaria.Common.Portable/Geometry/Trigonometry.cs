using System;

namespace Galdaria.Common.Portable.Geometry
{
    public static class Trigonometry
    {
        /// <summary>
        /// Rotates <paramref name="point"/> around <paramref name="center"/>; positive angles turn clockwise on a y-down screen.
        /// </summary>
        public static PointF RotatePoint(PointF point, PointF center, float angleInRad)
        {
            var cos = Math.Cos(angleInRad);
            var sin = Math.Sin(angleInRad);
            var dx = point.X - center.X;
            var dy = point.Y - center.Y;
            return new PointF(center.X + dx * cos - dy * sin, center.Y + dx * sin + dy * cos);
        }

        /// <summary>
        /// The angle in degrees of the line from <paramref name="center"/> to <paramref name="point"/>, measured from the x axis.
        /// </summary>
        public static float GetAngleInDegrees(PointF center, PointF point)
        {
            return (float)(Math.Atan2(point.Y - center.Y, point.X - center.X) * 180 / Math.PI);
        }
    }
}
