using System;
using SkiaSharp;
using Matrix = Android.Graphics.Matrix;

namespace Galdaria.Common.Platform.Geometry
{
    /// <summary>
    /// The matrix that maps a source rectangle onto a destination rectangle (stretching, no aspect kept),
    /// as Android <see cref="Matrix"/> and as <see cref="SKMatrix"/>. Rectangles are given as left, top,
    /// width, height; the source alone may be given by its size (at 0, 0). Until a destination is set,
    /// it is the source (identity).
    /// </summary>
    public class MatrixRectToRectCalculator : IDisposable
    {
        private SKRect _source;
        private SKRect? _destination;
        private Matrix _matrix;

        public void SetSourceRect(float width, float height) => SetSourceRect(0, 0, width, height);

        public void SetSourceRect(float left, float top, float width, float height)
        {
            _source = SKRect.Create(left, top, width, height);
            UpdateMatrix();
        }

        public void SetDestRect(float left, float top, float width, float height)
        {
            _destination = SKRect.Create(left, top, width, height);
            UpdateMatrix();
        }

        public SKMatrix SkMatrix { get; private set; } = SKMatrix.CreateIdentity();

        public Matrix Matrix
        {
            get
            {
                if (_matrix == null)
                {
                    _matrix = new Matrix();
                    UpdateMatrix();
                }
                return _matrix;
            }
        }

        private void UpdateMatrix()
        {
            var destination = _destination ?? _source;
            var scaleX = _source.Width != 0 ? destination.Width / _source.Width : 1f;
            var scaleY = _source.Height != 0 ? destination.Height / _source.Height : 1f;

            var m = SKMatrix.CreateIdentity();
            m.ScaleX = scaleX;
            m.ScaleY = scaleY;
            m.TransX = destination.Left - _source.Left * scaleX;
            m.TransY = destination.Top - _source.Top * scaleY;
            SkMatrix = m;

            _matrix?.SetValues(m.Values);
        }

        public void Dispose()
        {
            _matrix?.Dispose();
            _matrix = null;
        }
    }
}
