using Android.Graphics;
using Android.OS;
using Java.Lang;
using Matrix = Android.Graphics.Matrix;
using Galdaria.Common.Portable.Imaging.Svg.PathStringParser;
using Math = System.Math;

namespace Galdaria.Common.Platform.Imaging
{
    /// <summary>
    /// Builds an Android Graphics Path from path commands. It tracks the end point of each segment
    /// so that arcTo knows where the arc starts.
    /// </summary>
    public class DefaultAndroidPathDefinition : IPathDefinition
    {
        public Path Path { get; } = new Path();

        /// <summary>
        /// The end point of the last segment. Close does not change it.
        /// </summary>
        private float _lastX;
        private float _lastY;

        bool IPathDefinition.isEmpty => IsEmpty;

        public bool IsEmpty => Path.IsEmpty;

        public void BeginFigure(float x, float y)
        {
            this.MoveTo(x, y);
        }

        public void EndFigure(bool isClosed)
        {
            if (isClosed)
                this.Close();
        }

        public void MoveTo(float x, float y)
        {
            this.Path.MoveTo(x, y);
            this._lastX = x;
            this._lastY = y;
        }

        public void lineTo(float x, float y)
        {
            this.Path.LineTo(x, y);
            this._lastX = x;
            this._lastY = y;
        }

        public void cubicTo(float x1, float y1, float x2, float y2, float x3, float y3)
        {
            this.Path.CubicTo(x1, y1, x2, y2, x3, y3);
            this._lastX = x3;
            this._lastY = y3;
        }

        public void quadTo(float x1, float y1, float x2, float y2)
        {
            this.Path.QuadTo(x1, y1, x2, y2);
            this._lastX = x2;
            this._lastY = y2;
        }

        public void Close()
        {
            this.Path.Close();
        }

        /**
       * Convert an arc to a sequence of cubic Béziers.
       */
        public void arcTo(float rx, float ry, float angle, bool largeArcFlag, bool sweepFlag, float x, float y)
        {
            // The comparison is exact float equality, so endpoints that differ only by rounding
            // still produce an arc.
            if (this._lastX == x && this._lastY == y)
            {
                // If the endpoints (x, y) and (x0, y0) are identical, then this
                // is equivalent to omitting the elliptical arc segment entirely.
                // (behaviour specified by the spec)
                return;
            }

            // With a zero radius the arc degenerates to a straight line to the end point.
            if (rx == 0 || ry == 0)
            {
                this.lineTo(x, y);
                return;
            }

            // Ensure radii are positive
            rx = Math.Abs(rx);
            ry = Math.Abs(ry);

            // Convert rotation angle from degrees to radians
            float fAngle = (float)Java.Lang.Math.ToRadians(angle % 360.0);
            // Pre-compute rotation matrix entries
            double cosFAngle = Math.Cos(fAngle);
            double sinFAngle = Math.Sin(fAngle);
            // Convert coordinates so we can treat the ellipse as if it were centered on the origin
            double dx2 = (this._lastX - x) / 2.0;
            double dy2 = (this._lastY - y) / 2.0;
            double x1 = (cosFAngle * dx2 + sinFAngle * dy2);
            double y1 = (-sinFAngle * dx2 + cosFAngle * dy2);

            double Prx = rx * rx;
            double Pry = ry * ry;
            double Px1 = x1 * x1;
            double Py1 = y1 * y1;
            // check that radii are large enough
            double radiiCheck = Px1 / Prx + Py1 / Pry;
            // The radii are too small to reach both endpoints, so both are scaled by the same
            // factor until the ellipse just fits. A value of 4 doubles each radius.
            if (radiiCheck > 1)
            {
                rx = (float)Math.Sqrt(radiiCheck) * rx;
                ry = (float)Math.Sqrt(radiiCheck) * ry;
                Prx = rx * rx;
                Pry = ry * ry;
            }

            // Step 2 : Compute (cx1, cy1)
            double sign = (largeArcFlag == sweepFlag) ? -1 : 1;
            double sq = ((Prx * Pry) - (Prx * Py1) - (Pry * Px1)) / ((Prx * Py1) + (Pry * Px1));
            // Rounding can push sq slightly below zero when the radii were just scaled to fit.
            // Clamping avoids a NaN from Sqrt.
            sq = (sq < 0) ? 0 : sq;
            double coef = (sign * Math.Sqrt(sq));
            double cx1 = coef * ((rx * y1) / ry);
            double cy1 = coef * -((ry * x1) / rx);

            // Step 3 : Compute (cx, cy) from (cx1, cy1)
            double sx2 = (this._lastX + x) / 2.0;
            double sy2 = (this._lastY + y) / 2.0;
            double cx = sx2 + (cosFAngle * cx1 - sinFAngle * cy1);
            double cy = sy2 + (sinFAngle * cx1 + cosFAngle * cy1);

            // Step 4 : Compute the angleStart (angle1) and the angleExtent (dangle)
            double ux = (x1 - cx1) / rx;
            double uy = (y1 - cy1) / ry;
            double vx = (-x1 - cx1) / rx;
            double vy = (-y1 - cy1) / ry;
            double n = Math.Sqrt((ux * ux) + (uy * uy));
            double p = ux; // (1 * ux) + (0 * uy)
            // The sign of uy puts the start angle in the range -180 to 180 degrees.
            sign = (uy < 0) ? -1d : 1d;
            double angleStart = Java.Lang.Math.ToDegrees(sign * Math.Acos(p / n));

            // Compute the angleExtent (dangle)
            n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            p = ux * vx + uy * vy;
            sign = (ux * vy - uy * vx < 0) ? -1d : 1d;
            double angleExtent = Java.Lang.Math.ToDegrees(sign * Math.Acos(p / n));
            // The extent is made negative for a counter-sweep and positive for a sweep, so the arc
            // travels in the requested direction.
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

            // Many elliptical arc implementations including the Java2D and Android ones, only
            // support arcs that are axis aligned.  Therefore we need to substitute the arc
            // with bezier curves which we then rotate around the center of the arc.
            float[] bezierPoints = ArcToBeziers(angleStart, angleExtent);

            // The order is scale then rotate then translate. Unit-circle points become the ellipse
            // and are turned by angle in degrees, not fAngle, about the origin before moving to
            // the centre.
            Matrix m = new Matrix();
            m.PostScale(rx, ry);
            m.PostRotate(angle);
            m.PostTranslate((float)cx, (float)cy);
            m.MapPoints(bezierPoints);
            // The last point in the bezier set should match exactly the last coord pair in the arc (ie, x and y). But
            // considering all the mathematical manipulation we have been doing, it is bound to be off by a tiny fraction.
            // Experiments show that it can be off by about 0.00002 or so.
            //
            // This is a problem if the next command is a S/s since it depends on the last control point being correct.
            // The problem is compounded further when executing paths that are used as clip paths (since, if there is a
            // distingle between the first and last points, the entire path will be appended with a line segment contained
            // that distinguele - which means you won't have a true clip path anymore).
            //
            // To combat this, we simply set it equal and be done with it. This will result in a slight graphical error due
            // to the last bezier curve being off by .00002 or so, but this will be within a pixel's distance, so hopefully
            // is unnoticeable.
            bezierPoints[bezierPoints.Length - 2] = x;
            bezierPoints[bezierPoints.Length - 1] = y;
            // Each cubic takes six floats. Its start is the current point left by the previous
            // segment.
            for (int i = 0; i < bezierPoints.Length; i += 6)
            {
                this.cubicTo(bezierPoints[i + 0], bezierPoints[i + 1],
                        bezierPoints[i + 2], bezierPoints[i + 3],
                        bezierPoints[i + 4], bezierPoints[i + 5]);
            }
            _lastX = x;
            _lastY = y;
        }

        /// <summary>
        /// Splits the arc into cubics on the unit circle, each spanning at most 90 degrees. An
        /// extent of 200 gives 3 segments of about 66.7 degrees. It returns six floats per segment
        /// and omits the start point.
        /// </summary>
        private static float[] ArcToBeziers(double angleStart, double angleExtent)
        {
            int numSegments = (int)Math.Ceiling(Math.Abs(angleExtent) / 90.0);

            angleStart = Java.Lang.Math.ToRadians(angleStart);
            angleExtent = Java.Lang.Math.ToRadians(angleExtent);
            float angleIncrement = (float)(angleExtent / numSegments);

            // The length of each control point vector is given by the following formula.
            double controlLength = 4.0 / 3.0 * Math.Sin(angleIncrement / 2.0) / (1.0 + Math.Cos(angleIncrement / 2.0));

            float[] coords = new float[numSegments * 6];
            int pos = 0;

            for (int i = 0; i < numSegments; i++)
            {
                double angle = angleStart + (i * angleIncrement);
                // Calculate the control vector at this angle
                double dx = Math.Cos(angle);
                double dy = Math.Sin(angle);
                // First control point
                coords[pos++] = (float)(dx - controlLength * dy);
                coords[pos++] = (float)(dy + controlLength * dx);
                // Second control point
                angle = angle + angleIncrement;
                dx = Math.Cos(angle);
                dy = Math.Sin(angle);
                coords[pos++] = (float)(dx + controlLength * dy);
                coords[pos++] = (float)(dy - controlLength * dx);

                // Endpoint of bezier
                coords[pos++] = (float)dx;
                coords[pos++] = (float)dy;
            }
            return coords;
        }
    }
}
