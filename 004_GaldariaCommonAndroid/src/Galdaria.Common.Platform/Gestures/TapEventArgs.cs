using System;
using Android.Views;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// A single or double tap on a view of the manipulation container.
    /// </summary>
    public class TapEventArgs : EventArgs
    {
        /// <summary>
        /// The view that was tapped.
        /// </summary>
        public View TapContainer { get; set; }

        /// <summary>
        /// Where the tap hit, in the coordinates of <see cref="TapContainer"/>.
        /// </summary>
        public PointF TapCoordinate { get; set; }

        /// <summary>
        /// Where the tap hit, in the coordinates of the container that holds all manipulatable views.
        /// </summary>
        public PointF TapCoordinateInParentContainer { get; set; }
    }
}
