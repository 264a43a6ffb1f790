/*
 * Fits a collage state to a target size by repeatedly nudging its inner Width and Height until the
 * state's TotalWidth and TotalHeight match. TryResize sets the width first, then alternates
 * AdjustWidth and AdjustHeight, because changing one dimension can move the other total. When the
 * result is accepted, contained shapes are scaled by the change in inner size.
 */
using System;
using Galdaria.Common.Portable.Geometry;

namespace Phototastic.Common.CollageModel.CollageState.Collage
{
    public class CollageStateResizer
    {
        private readonly CollageState _state;
        private const int NumIterations = 4000;
        private const float SizeTolerance = 0.01f;

        private float Width
        {
            get => _state.Width;
            set => _state.Width = value;
        }

        private float Height
        {
            get => _state.Height;
            set => _state.Height = value;
        }

        public CollageStateResizer(CollageState state)
        {
            _state = state;
        }

        public bool TryResize(Size2F targetSize)
        {
            // Kept so shapes can be scaled by the new size over the old one, e.g. width 200 to 300
            // gives an X factor of 1.5.
            var originalSize = new Size2F(Width, Height);
            try
            {
                var wantedAspect = targetSize.Width / targetSize.Height;
                var wantedWidth = targetSize.Width;
                Width = wantedWidth;
                _state.RecalcSizeFactors();

                var countWhile = 0;
                do
                {
                    var bWidth = AdjustWidth(wantedWidth);
                    var bHeight = AdjustHeight(targetSize.Height);

                    ++countWhile;
                    // Repeat until one pass sees both loops converge, since adjusting height may
                    // pull the total width off again.
                    if (bWidth && bHeight)
                        break;                  
                } while (countWhile < NumIterations);

                // Accepted if the aspect is within 0.03 or both totals are within 2 units, even
                // when the loops hit their cap.
                if (Math.Abs(wantedAspect - _state.Aspect) < 0.03 || 
                                (Math.Abs(_state.TotalWidth - targetSize.Width) < 2.0f &&
                                 Math.Abs(_state.TotalHeight - targetSize.Height) < 2.0f))
                {
                    _state.ResizeContainedShapes(true, new Vector2(Width / originalSize.Width, Height / originalSize.Height));
                    _state.RecalcSizeFactors();
                    return true;
                }
            }
            catch (Exception)
            {
            }
            // Reached on rejection or any exception, with the state left at the size the loops
            // reached.
            return false;
        }

        //return true if it totally succeeded
        private bool AdjustHeight(float targetTotalHeight)
        {
            var countWhile = 0;
            do
            {
                var addVal = targetTotalHeight - _state.TotalHeight;
                // Each step is clamped to 10 units: a gap of 25 adds 10, and a gap of -3 adds -3.
                if (Math.Abs(addVal) > 10.0f)
                    addVal = addVal / Math.Abs(addVal) * 10.0f;
                if (targetTotalHeight != _state.TotalHeight) Height += addVal;
                _state.RecalcSizeFactors();

                ++countWhile;
            } while (Math.Abs(_state.TotalHeight - targetTotalHeight) > SizeTolerance && countWhile < NumIterations);

            // Success means at most 3998 steps were taken, so a run that converges exactly at step
            // 3999 still counts as failure.
            return countWhile < NumIterations - 1;
        }

        /// <summary>
        /// Same as AdjustHeight, for width.
        /// </summary>
        private bool AdjustWidth(float targetTotalWidth)
        {
            var countWhile = 0;
            do
            {
                var addVal = targetTotalWidth - _state.TotalWidth;
                if (Math.Abs(addVal) > 10.0f)
                    addVal = addVal / Math.Abs(addVal) * 10.0f;
                if (targetTotalWidth != _state.TotalWidth) Width += addVal;
                _state.RecalcSizeFactors();

                ++countWhile;
            } while (Math.Abs(_state.TotalWidth - targetTotalWidth) > SizeTolerance && countWhile < NumIterations);

            return countWhile < NumIterations - 1;
        }
    }
}
