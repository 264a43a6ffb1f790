namespace Phototastic.Common
{
    /// <summary>
    /// Maps a value of range A linearly onto range B and back (e.g. a 0..100 slider onto a 0..1 ratio).
    /// </summary>
    public class RangeToRangeConverter
    {
        private readonly float _minA;
        private readonly float _maxA;
        private readonly float _minB;
        private readonly float _maxB;

        public RangeToRangeConverter(float minA, float maxA, float minB, float maxB)
        {
            _minA = minA;
            _maxA = maxA;
            _minB = minB;
            _maxB = maxB;
        }

        public float ConvertAToB(float a)
        {
            return _minB + (a - _minA) * (_maxB - _minB) / (_maxA - _minA);
        }

        public float ConvertBToA(float b)
        {
            return _minA + (b - _minB) * (_maxA - _minA) / (_maxB - _minB);
        }
    }
}
