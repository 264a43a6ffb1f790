/*
 * Builds a natural cubic spline through control points and samples it at whole X values, giving
 * one Y per integer step. Interpolate calls Splinee for the second derivative at each point, then
 * evaluates each segment between neighbouring points. X values must rise strictly, because each
 * segment divides by its width.
 */
using System.Collections.Generic;

using Galdaria.Common.Portable.Geometry;
using System.Xml.Linq;

namespace Galdaria.Imaging.Curves
{
    public class Spline
    {
        public static List<PointF> Interpolate(List<PointF> points)
        {
            double[] solution = Splinee(points);

            List<PointF> results = new List<PointF>();

            for (int i = 0; i < points.Count - 1; i++ )
            {
                PointF current = points [ i ];
                PointF next = points [ i + 1 ];
                // Samples run from the segment's start X up to, but not including, the next
                // point's X, so the final point's own X is never emitted.
                for (int x = (int) current.X; x < next.X; x++)
                {
                    double t = ( x - current.X ) / ( next.X - current.X );
                    double a = 1 - t;
                    double b = t;
                    double h = next.X - current.X;

                    double y = a*current.Y +
                               b*next.Y +
                               (h*h/6)*((a*a*a - a)*solution [ i ] + (b*b*b - b)*solution [ i + 1 ]);

                    // Y is cut to an integer before it is stored, so 6.9 becomes 6.
                    results.Add (new PointF ((float) x, (float)(int) y));
                }
            }

            return results;
        }

        /// <summary>
        /// Create a natural cubic interpolation spline.
        /// </summary>
        /// <param name="P">Points coordinates.</param>
        /// <returns></returns>
        static double[] Splinee(List<PointF> P)
        {
            // The first and last rows have 1 on the diagonal and a zero right side, so both end
            // second derivatives come out as 0. With only two points the whole system solves to
            // zeros and the curve is a straight line: (0,0) to (4,8) yields 0, 2, 4, 6.
            int n = P.Count;
            double[,] A = new double[n, 3];
            double[] b = new double[n];

            // Construct matrix A
            A[0, 1] = 1;
            for (int i = 1; i < n - 1; i++)
            {
                A[i, 0] = (P[i].X - P[i - 1].X) / 6;
                A[i, 1] = (P[i + 1].X - P[i - 1].X) / 3;
                A[i, 2] = (P[i + 1].X - P[i].X) / 6;
                b[i] = ((P[i + 1].Y - P[i].Y) / (P[i + 1].X - P[i].X)) - (P[i].Y - P[i - 1].Y) / (P[i].X - P[i - 1].X);
            }
            A[n - 1, 1] = 1;

            // Solve AX = b
            for (int i = 1; i < n; i++)
            {
                // The forward pass clears the sub-diagonal and the backward pass below clears the
                // super-diagonal, so each row keeps only its diagonal for the final division.
                double q = A[i, 0] / A[i - 1, 1];
                A[i, 1] -= q * A[i - 1, 2];
                A[i, 0] = 0;
                b[i] -= q * b[i - 1];
            }

            for (int i = n - 2; i >= 0; i--)
            {
                double q = A[i, 2] / A[i + 1, 1];
                A[i, 1] -= q * A[i + 1, 0];
                A[i, 2] = 0;
                b[i] -= q * b[i + 1];
            }

            double[] s = new double[n];
            for (int i = 0; i < n; i++) s[i] = b[i] / A[i, 1];

            return s;
        }
    }
}
