using System;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// A finger went down on a manipulatable view: a manipulation (move, pinch) may follow.
    /// </summary>
    public class ManipulationStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Where the finger went down, in the coordinates of the manipulated view.
        /// </summary>
        public PointF TapCoordinate { get; set; }

        /// <summary>
        /// Where the finger went down, in the coordinates of the container that holds all manipulatable views.
        /// </summary>
        public PointF TapCoordinateInParentContainer { get; set; }

        /// <summary>
        /// Set by a receiver that does not want this manipulation; the touch then goes on to the views below.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
