using System;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// A manipulation in progress: what the fingers did since the last event (<see cref="DeltaManipulation"/>)
    /// and since the manipulation started (<see cref="CumulativeManipulation"/>), in the coordinates of the
    /// container that holds the manipulated views. One instance is reused for all events of a container.
    /// </summary>
    public class ManipulationDeltaEventArgs : EventArgs
    {
        private readonly CombinedGestureListener _listener;

        public ManipulationDeltaEventArgs(CombinedGestureListener listener)
        {
            _listener = listener;
        }

        public ManipulationDelta DeltaManipulation { get; private set; } = ManipulationDelta.None;

        public ManipulationDelta CumulativeManipulation { get; private set; } = ManipulationDelta.None;

        /// <summary>
        /// The pinch of two fingers; its center is where they are (the fingers' center, if one finger moves).
        /// </summary>
        public PinchManipulation PinchManipulation { get; private set; } = new PinchManipulation(default(PointF));

        /// <summary>
        /// Where the (single) finger is, in the coordinates of the container; set by the dispatcher.
        /// </summary>
        public PointF CoordinateInParent { get; set; }

        public bool MoveInProgress { get; private set; }

        public bool ScaleInProgress { get; private set; }

        public bool RotateInProgress { get; private set; }

        public bool TwoFingersWereUsed { get; private set; }

        /// <summary>
        /// Takes over the listener's state after its last touch event and resets its delta, so that the next
        /// delta counts from here.
        /// </summary>
        public void ReadValuesFromListener(bool twoFingersWereUsed)
        {
            DeltaManipulation = _listener.TakeDelta();
            CumulativeManipulation = _listener.CumulativeManipulation;
            PinchManipulation = new PinchManipulation(_listener.FocusPoint);
            MoveInProgress = _listener.MoveInProgress;
            ScaleInProgress = RotateInProgress = _listener.PinchInProgress;
            TwoFingersWereUsed = twoFingersWereUsed;
        }
    }

    /// <summary>
    /// A change of position, size and angle: translation in pixels, scale as factor, rotation in degrees
    /// (counter-clockwise on the screen).
    /// </summary>
    public class ManipulationDelta
    {
        public static readonly ManipulationDelta None = new ManipulationDelta(default(PointF), 1f, 0f);

        public ManipulationDelta(PointF translation, float scale, float rotation)
        {
            Translation = translation;
            Scale = scale;
            Rotation = rotation;
        }

        public PointF Translation { get; }

        public float Scale { get; }

        public float Rotation { get; }

        public override string ToString() => $"T{Translation} S{Scale} R{Rotation}";
    }

    public class PinchManipulation
    {
        public PinchManipulation(PointF center)
        {
            Center = center;
        }

        public PointF Center { get; }
    }
}
