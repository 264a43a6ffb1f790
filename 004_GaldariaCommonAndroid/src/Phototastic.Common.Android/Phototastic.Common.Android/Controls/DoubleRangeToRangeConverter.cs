using System;

namespace Phototastic.Common.Android.Controls
{
    /// <summary>
    /// Maps a value of range A linearly onto range B and back (e.g. seek bar progress 0..100 to opacity 0.5..1).
    /// Results are kept inside the target range.
    /// </summary>
    public class DoubleRangeToRangeConverter
    {
        private readonly double _minA;
        private readonly double _maxA;
        private readonly double _minB;
        private readonly double _maxB;

        public DoubleRangeToRangeConverter(double minA, double maxA, double minB, double maxB)
        {
            _minA = minA;
            _maxA = maxA;
            _minB = minB;
            _maxB = maxB;
        }

        public double ConvertAToB(double a)
        {
            return Convert(a, _minA, _maxA, _minB, _maxB);
        }

        public double ConvertBToA(double b)
        {
            return Convert(b, _minB, _maxB, _minA, _maxA);
        }

        private static double Convert(double value, double fromMin, double fromMax, double toMin, double toMax)
        {
            var result = toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
            return Math.Max(Math.Min(toMin, toMax), Math.Min(Math.Max(toMin, toMax), result));
        }
    }
}
