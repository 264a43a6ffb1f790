/*
 * Handles gestures on a collage control: a tap, and the start, change and end of a manipulation.
 * It exposes the shape being manipulated, which can be null. Tap and start return a bool.
 */
using Android.Views;
using JetBrains.Annotations;
using Phototastic.Common.CollageControls;
using Galdaria.Common.Platform.Gestures;

namespace PhototasticAndroid.Controls.CollageControls.Manipulation
{
    public interface IManipulationHandler
    {
        [CanBeNull]
        IContainedShape ManipulatedShape { get; }

        bool Control_Tap(View sender);
        bool Control_ManipulationStarted(object sender, ManipulationStartedEventArgs e);
        void Control_ManipulationDelta(object sender, ManipulationDeltaEventArgs e);
        void Control_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e);
    }
}
