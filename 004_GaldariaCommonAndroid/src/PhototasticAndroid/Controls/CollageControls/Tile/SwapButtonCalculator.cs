/*
 * Decides whether a dragged point is close enough to a tile's centre to trigger a swap.
 * RecalcSwapButtonParams must run first to store the centroid of the tile's shape; until then
 * UpdateVisibility just resets closeness to zero. Each update turns the distance into a closeness
 * value, and the owning view is invalidated only when that value crosses the swap threshold.
 */
using System;
using Android.Views;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;

namespace PhototasticAndroid.Controls.CollageControls.Tile
{
    public class SwapButtonCalculator : INotLoggable
    {
        private readonly View _view;
        private PointF? _center;
        private float _closeness;

        private float Closeness
        {
            get => _closeness;
            set
            {
                // The old result is captured before assignment so that only a change across the
                // 0.7 threshold requests a redraw, not every pointer move.
                bool oldSwap = ShouldSwap;
                _closeness = value;
                if (oldSwap != ShouldSwap)
                {
                    _view.PostInvalidate();
                }
            }
        }

        public bool ShouldSwap => Closeness > 0.7;

        public SwapButtonCalculator(View view)
        {
            _view = view;
        }

        public void UpdateVisibility(PointF coord, float smallestPhotoSize)
        {
            if (!_center.HasValue)
            {
                Closeness = 0;
                return;
            }

            var delta = new Vector2(coord.X - _center.Value.X, coord.Y - _center.Value.Y);
            var dist = delta.Length();

            var maxDist = 0.8f * smallestPhotoSize;
            
            // Closeness falls linearly from 1 at the centroid to 0 at maxDist and beyond; with
            // smallestPhotoSize 500, maxDist is 400, so a distance of 100 gives 0.75 and
            // ShouldSwap becomes true, while swapping needs a distance under 120.
            Closeness = 1 - Math.Min(1, dist / maxDist);
            
            this.LogInfo($"coord {coord} {_center.Value} {Closeness} {smallestPhotoSize} {dist} {delta}");
        }

        public void Hide()
        {
            Closeness = 0;
        }

        public void RecalcSwapButtonParams(TileState state)
        {
            var shapeCalc = new PolygonUtils(state.Shape.Points.ToArray());
            _center = shapeCalc.GetCentroid();
        }
    }
}
