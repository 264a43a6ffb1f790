/*
 * Interpolates between two Android matrices for property animations by blending each of the nine
 * values linearly. For example, start 1, end 3 and fraction 0.25 give 1 + 2 * 0.25 = 1.5.
 */
using Android.Animation;
using Matrix = Android.Graphics.Matrix;

namespace Galdaria.Common.Platform.Animation
{
    /// <summary>
    /// Animates an Android <see cref="Matrix"/> by interpolating each of its nine values.
    /// </summary>
    public class MatrixEvaluator : Java.Lang.Object, ITypeEvaluator
    {
        /// <summary>
        /// These scratch arrays are reused across calls; a new matrix is still returned for each
        /// frame.
        /// </summary>
        private readonly float[] _start = new float[9];
        private readonly float[] _end = new float[9];

        public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
        {
            ((Matrix)startValue).GetValues(_start);
            ((Matrix)endValue).GetValues(_end);

            var values = new float[9];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = _start[i] + (_end[i] - _start[i]) * fraction;
            }

            var result = new Matrix();
            result.SetValues(values);
            return result;
        }
    }
}
