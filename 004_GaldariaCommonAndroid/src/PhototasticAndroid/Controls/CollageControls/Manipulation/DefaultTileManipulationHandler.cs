/*
 * Manipulation handler for one tile. A predefined tile forwards the gesture to its TileControl,
 * which moves the tile's content. Any other tile is itself moved, scaled and rotated. Size and
 * rotation are captured when a gesture starts, and cumulative scale and rotation are applied
 * against them, so a start call must come before deltas. Completion adds an undo checkpoint.
 */
using Android.Views;
using PhototasticAndroid.Controls.CollageControls.Tile;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Extensions;
using Galdaria.Common.Platform.Gestures;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Extensions;
using System;
using Galdaria.Common.Portable.Helpers;
using Phototastic.Common;
using Galdaria.Common.Portable.Geometry;

namespace PhototasticAndroid.Controls.CollageControls.Manipulation {
    public class DefaultTileManipulationHandler : IManipulationHandler {
        private readonly TileShape _tileShape;
        private float _initialRotation;
        /// <summary>
        /// Width and height at gesture start, the base that cumulative scale multiplies.
        /// </summary>
        private Vector2 _intialSize;

        public IContainedShape ManipulatedShape => _tileShape;

        public TileControl TileControl => (TileControl)_tileShape.Control;

        /// <summary>
        /// Predefined tiles keep their place in the layout, so gestures act on the content inside
        /// them instead.
        /// </summary>
        private bool ManipulateBrush => _tileShape.IsPredefined;

        public DefaultTileManipulationHandler(TileShape shape) {
            _tileShape = shape;
        }

        public bool Control_Tap(View sender) {
            return true;
        }

        /// <summary>
        /// The start values are captured for every tile, including predefined ones that will not
        /// use them.
        /// </summary>
        public bool Control_ManipulationStarted(object sender, ManipulationStartedEventArgs e) {
            _intialSize = new Vector2(_tileShape.Width, _tileShape.Height);
            _initialRotation = _tileShape.Rotation;
            
            if (ManipulateBrush)
                TileControl.ManipulationStarted(e);
            return true;
        }

        public void Control_ManipulationDelta(object sender, ManipulationDeltaEventArgs e) {
            // A locked tile ignores every delta, but completion still adds a checkpoint.
            if (_tileShape.IsLocked)
                return;
            if (ManipulateBrush) {
                TileControl.ManipulationDelta(e);
                return;
            }

            TranslateTile(e);
            ScaleRotateTile(e);
        }

        public void Control_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e) {
            if (ManipulateBrush) {
                TileControl.ManipulationCompleted(e);
            }
            
            CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint($"{nameof(Control_ManipulationCompleted)}");
        }

        private void TranslateTile(ManipulationDeltaEventArgs e) {
            _tileShape.X += e.DeltaManipulation.Translation.X;
            _tileShape.Y += e.DeltaManipulation.Translation.Y;
        }

        /// <summary>
        /// Runs only for two-finger gestures with a scale other than 1, so rotation also updates
        /// only then. If the longer initial side times the scale reaches the limit, that side is
        /// clamped to it and the ratio is kept. Example: 400x200 has ratio 2 and becomes limit by
        /// limit/2.
        /// </summary>
        private void ScaleRotateTile(ManipulationDeltaEventArgs e) {
            try {
                if (e.CumulativeManipulation.Scale != 1f && e.TwoFingersWereUsed) {
                    var tileRatio = _intialSize.X / _intialSize.Y;
                    if (Math.Max(_intialSize.X, _intialSize.Y) * e.CumulativeManipulation.Scale <
                        SizeConstants.MaxImageSize * SizeConstants.MaxScale) {
                        _tileShape.Width = _intialSize.X * e.CumulativeManipulation.Scale;
                        _tileShape.Height = _intialSize.Y * e.CumulativeManipulation.Scale;
                    }
                    else {
                        var maxImageSize = SizeConstants.MaxImageSize * SizeConstants.MaxScale;

                        if (tileRatio > 1) {
                            _tileShape.Width = maxImageSize;
                            _tileShape.Height = _tileShape.Width / tileRatio;
                        }
                        else {
                            _tileShape.Height = maxImageSize;
                            _tileShape.Width = _tileShape.Height * tileRatio;
                        }
                    }
                
                    // Rotation is subtracted, so the tile turns opposite to the reported gesture
                    // angle.
                    var newRotation = _initialRotation - e.CumulativeManipulation.Rotation;

                    // Snaps to 0 when the whole-degree angle modulo 360 is under the sticky angle;
                    // e.g. 362 gives 2 and snaps if 2 is below it.
                    if ((int)Math.Abs(newRotation) % 360 < GlobalConstants.StickyRotationAngle) {
                        newRotation = 0;
                    }

                    _tileShape.Rotation = newRotation;
                }
            }
            catch (Exception e2) {
                e2.BreakAndLog(nameof(ScaleRotateTile));
            }
        }
    }
}
