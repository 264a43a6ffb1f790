namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// Defines an object that receives manipulation events.
    /// </summary>
    public interface IManipulationEventReceiver
    {
        /// <summary>
        /// Invoked when a touch point have been tapped once.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        void Tap(object sender, TapEventArgs e);

        /// <summary>
        /// Invoked when a touch point have been tapped twice.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        void DoubleTap(object sender, TapEventArgs e);

        /// <summary>
        /// Invoked when a touch point have been swiped.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached</param>
        /// <param name="e">The event data.</param>
        void Swipe(object sender, SwipeEventArgs e);

        /// <summary>
        /// Invoked when a manipulation progress has started.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached</param>
        /// <param name="e">The event data.</param>
        void ManipulationStarted(object sender, ManipulationStartedEventArgs e);

        /// <summary>
        /// Invoked when a manipulation progress has changed.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached</param>
        /// <param name="e">The event data.</param>
        void ManipulationDelta(object sender, ManipulationDeltaEventArgs e);

        /// <summary>
        /// Invoked when a manipulation progress has ended.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached</param>
        /// <param name="e">The event data.</param>
        void ManipulationCompleted(object sender, ManipulationCompletedEventArgs e);
    }
}
