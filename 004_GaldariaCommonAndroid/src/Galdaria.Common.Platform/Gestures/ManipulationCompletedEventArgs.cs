using System;

namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// The last finger of a manipulation went up.
    /// </summary>
    public class ManipulationCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Whether two or more fingers were on the screen during the manipulation (a pinch).
        /// </summary>
        public bool TwoFingersWereUsed { get; set; }
    }
}
