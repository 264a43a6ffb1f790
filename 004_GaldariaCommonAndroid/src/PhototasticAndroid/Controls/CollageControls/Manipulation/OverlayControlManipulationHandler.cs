/*
 * Handler for overlays, plain shapes and text overlays. It moves the shape by each delta's
 * translation and, during a scale or rotate, multiplies its scale and adds the negated rotation,
 * working on per-event deltas rather than cumulative values. A tap is reported as not handled, and
 * completion adds an undo checkpoint.
 */
using Android.Views;
using Phototastic.Common.CollageControls;
using Phototastic.Common.Environment;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Portable.Geometry;

namespace PhototasticAndroid.Controls.CollageControls.Manipulation {
    public class OverlayControlManipulationHandler : IManipulationHandler, INotLoggable {
        private IContainedShapeWithState OverlayShape { get; }

        public IContainedShape ManipulatedShape => OverlayShape;

        public OverlayControlManipulationHandler(IContainedShapeWithState shape) {
            OverlayShape = shape;
        }

        /// <summary>
        /// Returns false, unlike the tile handler, so the tap is left unhandled.
        /// </summary>
        public bool Control_Tap(View sender) {
            return false;
        }

        public bool Control_ManipulationStarted(object sender, ManipulationStartedEventArgs e) {
            return true;
        }

        /// <summary>
        /// Deltas compound per event: a scale of 1.5 followed by a delta of 1.1 gives 1.65.
        /// </summary>
        public void Control_ManipulationDelta(object sender, ManipulationDeltaEventArgs e) {
            PointF deltaTranslation = e.DeltaManipulation.Translation;
            OverlayShape.X += deltaTranslation.X;
            OverlayShape.Y += deltaTranslation.Y;
            this.LogInfo($"Control_ManipulationDelta {deltaTranslation}");
            if (e.ScaleInProgress || e.RotateInProgress) {
                OverlayShape.Scale *= e.DeltaManipulation.Scale;
                // The rotation is negated, matching the tile handler's subtraction of cumulative
                // rotation.
                OverlayShape.Rotation += -e.DeltaManipulation.Rotation;
            }
        }

        public void Control_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e) {
            CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint($"{nameof(Control_ManipulationCompleted)}");
        }
    }
}
