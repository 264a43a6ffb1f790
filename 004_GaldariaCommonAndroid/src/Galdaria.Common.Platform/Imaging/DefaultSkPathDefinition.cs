/*
 * Builds a SkiaSharp SKPath from drawing calls made through IPathDefinition, and records the
 * current pen position in _lastX and _lastY. Every drawing call updates that position, except
 * Close. arcTo reads the position as the arc's start and converts the endpoint arc into a center,
 * a start angle and a sweep. ArcToBeziers then splits the arc into cubic segments on a unit
 * circle, and an Android Matrix maps them onto the ellipse before they are emitted through
 * cubicTo.
 */
using System;
using Android.Graphics;
using Java.Lang;
using Galdaria.Common.Portable.Imaging.Svg.PathStringParser;
using SkiaSharp;
using Math = System.Math;
using SkPoint = SkiaSharp.SKPoint;

namespace Galdaria.Common.Platform.Imaging
{
    public class DefaultSkPathDefinition : IPathDefinition
    {
        public SKPath Path { get; } = new SKPath();

        private float _lastX;
        private float _lastY;

        /// <summary>
        /// Exposes IsEmpty under the interface's lower-case member name.
        /// </summary>
        bool IPathDefinition.isEmpty => IsEmpty;

        public bool IsEmpty => Path.IsEmpty;

        public void BeginFigure(float x, float y)
        {
            MoveTo(x, y);
        }

        public void EndFigure(bool isClosed)
        {
            if (isClosed)
                Close();
        }

        public void MoveTo(float x, float y)
        {
            Path.MoveTo(x, y);
            _lastX = x;
            _lastY = y;
        }

        public void lineTo(float x, float y)
        {
            Path.LineTo(x, y);
            _lastX = x;
            _lastY = y;
        }

        public void cubicTo(float x1, float y1, float x2, float y2, float x3, float y3)
        {
            Path.CubicTo(x1, y1, x2, y2, x3, y3);
            _lastX = x3;
            _lastY = y3;
        }

        public void quadTo(float x1, float y1, float x2, float y2)
        {
            Path.QuadTo(x1, y1, x2, y2);
            _lastX = x2;
            _lastY = y2;
        }

        public void Close()
        {
            Path.Close();
        }

        public void arcTo(float rx, float ry, float angle, bool largeArcFlag, bool sweepFlag, float x, float y)
        {
            // An arc whose end equals its start draws nothing.
            if (_lastX == x && _lastY == y)
            {
                return;
            }

            // A zero radius collapses the ellipse, so the arc becomes a straight line to the end
            // point.
            if (rx == 0 || ry == 0)
            {
                lineTo(x, y);
                return;
            }

            rx = Math.Abs(rx);
            ry = Math.Abs(ry);
            float th = (float)Java.Lang.Math.ToRadians(angle % 360);
            double cosTh = System.Math.Cos(th);
            double sinTh = Math.Sin(th);
            // Convert (x, y) -> (x', y')
            // and from radii to square
            double x0 = (_lastX - x) / 2;
            double y0 = (_lastY - y) / 2;
            // x0Dash and y0Dash are the half-chord from end to start, rotated into the ellipse's
            // own axes by the x-axis angle.
            double x0Dash = +cosTh * x0 + sinTh * y0;
            double y0Dash = -sinTh * x0 + cosTh * y0;
            double rx2 = rx * rx;
            double ry2 = ry * ry;
            double x0Dash2 = x0Dash * x0Dash;
            double y0Dash2 = y0Dash * y0Dash;
            // Check that radii are large enough
            double crease = x0Dash2 / rx2 + y0Dash2 / ry2;
            // A crease above 1 means the ellipse cannot reach both points, so both radii grow by
            // sqrt(crease). Example: from (0,0) to (10,0) with rx = ry = 2, x0Dash = -5, crease =
            // 6.25, and both radii become 5.
            if (crease > 1)
            {
                rx = (float)Math.Sqrt(crease) * rx;
                ry = (float)Math.Sqrt(crease) * ry;
                rx2 = rx * rx;
                ry2 = ry * ry;
            }
            // Step 2 : Compute (cx', cy')
            double s = (largeArcFlag == sweepFlag) ? -1 : 1;
            // sq is the squared scale of the center offset. It is clamped at zero because rounding
            // can push it negative. In the example, (625 - 0 - 625) / 625 = 0, so the center sits
            // on the chord midpoint, (5, 0). The sign s chooses between the two possible centers.
            double sq = ((rx2 * ry2) - (rx2 * y0Dash2) - (ry2 * x0Dash2)) / ((rx2 * y0Dash2) + (ry2 * x0Dash2));
            sq = (sq < 0) ? 0 : sq;
            double coef = (s * Math.Sqrt(sq));
            double cxDash = coef * ((rx * y0Dash) / ry);
            double cyDash = coef * -((ry * x0Dash) / rx);
            // Step 3 : Compute (cx, cy) from (cx', cy')
            double x0Plusx1 = (_lastX + x) / 2;
            double y0Plusy1 = (_lastY + y) / 2;
            double cx = x0Plusx1 + (cosTh * cxDash - sinTh * cyDash);
            double cy = y0Plusy1 + (sinTh * cxDash + cosTh * cyDash);
            // Step 4 : Compute the angleStart (angle1) and the angleExtent (dangle)
            double ux = (x0Dash - cxDash) / rx;
            double uy = (y0Dash - cyDash) / ry;
            double vx = (-x0Dash - cxDash) / rx;
            double vy = (-y0Dash - cyDash) / ry;
            double p, n;
            // Compute the angle start
            n = Math.Sqrt(ux * ux + uy * uy);
            p = ux;
            // (1 * ux) + (0 * uy)
            var angleStart = Java.Lang.Math.ToDegrees(((uy < 0) ? -1.0 : 1.0) * Math.Acos(p / n));
            // Compute the angle extent
            n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            p = ux * vx + uy * vy;
            // The sign of the cross product of u and v sets the direction. In the example,
            // acos(-1) gives 180 and the zero cross product keeps it positive.
            double angleExtent = Java.Lang.Math.ToDegrees(((ux * vy - uy * vx < 0) ? -1.0 : 1.0) * Math.Acos(p / n));
            // Forces the sweep into the flag's direction. With sweepFlag false, the example's +180
            // becomes -180.
            if (!sweepFlag && angleExtent > 0)
            {
                angleExtent -= 360;
            }
            else if (sweepFlag && angleExtent < 0)
            {
                angleExtent += 360;
            }
            angleExtent %= 360;
            angleStart %= 360;
            // The points lie on a unit circle at the origin. The matrix scales them by the radii,
            // rotates them by the axis angle in degrees, then moves them to the center, and this
            // order matters.
            float[] bezierPoints = ArcToBeziers(angleStart, angleExtent);
            Matrix m = new Matrix();
            m.PostScale(rx, ry);
            m.PostRotate(angle);
            m.PostTranslate((float)cx, (float)cy);
            m.MapPoints(bezierPoints);
            // Puts back the exact target so trig and matrix rounding cannot leave a gap at the end
            // of the arc.
            bezierPoints[bezierPoints.Length - 2] = x;
            bezierPoints[bezierPoints.Length - 1] = y;
            // Each segment is six floats: two control points and an end point. Its start is the
            // current pen position.
            for (int i = 0; i < bezierPoints.Length; i += 6)
            {
                cubicTo(bezierPoints[i], bezierPoints[i + 1], bezierPoints[i + 2], bezierPoints[i + 3], bezierPoints[i + 4], bezierPoints[i + 5]);
            }
            _lastX = x;
            _lastY = y;
        }

        /// <summary>
        /// Splits a unit-circle arc into cubic segments of at most 90 degrees each. Example: 180
        /// degrees gives 2 segments, and for 90 degrees controlLength = 4/3 * sin(45°) / (1 +
        /// cos(45°)) ≈ 0.5523.
        /// </summary>
        private static float[] ArcToBeziers(double angleStart, double angleExtent)
        {
            int numSegments = (int)Math.Ceiling(Math.Abs(angleExtent) / 90.0);
            angleStart = Java.Lang.Math.ToRadians(angleStart);
            angleExtent = Java.Lang.Math.ToRadians(angleExtent);
            float angleIncrement = (float)(angleExtent / numSegments);
            // The length of each control point vector is given by the following formula.
            double controlLength = 4.0 / 3.0 * Math.Sin(angleIncrement / 2) / (1 + Math.Cos(angleIncrement / 2));
            float[] coordinates = new float[numSegments * 6];
            int pos = 0;
            for (int i = 0; i < numSegments; i++)
            {
                // Control points lie along the tangent (-sin, cos), pushed forward at the
                // segment's start and backward at its end.
                double angle = angleStart + i * angleIncrement;
                // Calculate the control vector at this angle
                double dx = Math.Cos(angle);
                double dy = Math.Sin(angle);
                // First control point
                coordinates[pos++] = (float)(dx - controlLength * dy);
                coordinates[pos++] = (float)(dy + controlLength * dx);
                // Second control point
                angle += angleIncrement;
                dx = Math.Cos(angle);
                dy = Math.Sin(angle);
                coordinates[pos++] = (float)(dx + controlLength * dy);
                coordinates[pos++] = (float)(dy - controlLength * dx);
                // Endpoint of bezier
                coordinates[pos++] = (float)dx;
                coordinates[pos++] = (float)dy;
            }
            return coordinates;
        }
    }
}
