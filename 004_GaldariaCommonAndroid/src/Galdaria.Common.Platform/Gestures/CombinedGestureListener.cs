using System;
using Android.Views;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// Reads the touch events of a container and tells what the fingers do: a tap, a double tap or a swipe
    /// (each true for the one event that ends it), and the move / pinch in progress with its translation,
    /// scale and rotation since the last read (<see cref="TakeDelta"/>) and since the first finger went down.
    /// </summary>
    public class CombinedGestureListener : INotLoggable
    {
        /// <summary>
        /// A press counts as a tap only if it lasts at most this long and never leaves TouchSlop.
        /// </summary>
        private const long TapTimeoutInMillis = 500;
        /// <summary>
        /// The longest gap between the ups of two taps for them to count as a double tap.
        /// </summary>
        private const long DoubleTapTimeoutInMillis = 300;
        private const float TouchSlopInDp = 8;
        private const float DoubleTapSlopInDp = 50;
        private const float SwipeVelocityInDpPerSecond = 1000;

        /// <summary>
        /// These are converted once, when the type is first used, and include the 0.5 that
        /// DpToPixels adds. SwipeVelocity is in pixels per second.
        /// </summary>
        private static readonly float TouchSlop = DisplayUnitsHelper.DpToPixels(TouchSlopInDp);
        private static readonly float DoubleTapSlop = DisplayUnitsHelper.DpToPixels(DoubleTapSlopInDp);
        private static readonly float SwipeVelocity = DisplayUnitsHelper.DpToPixels(SwipeVelocityInDpPerSecond);

        // where the gesture started and the last tap ended, in screen pixels
        private PointF _downOnScreen;
        private long _downTime;
        private bool _isTapCandidate;
        private bool _pinchOccurred;
        private PointF _lastTapOnScreen;
        /// <summary>
        /// The minimum value keeps the first tap from pairing with anything. Adding the 300 ms
        /// timeout to it cannot overflow.
        /// </summary>
        private long _lastTapTime = long.MinValue;

        // the fingers' center, distance and angle at the last event, in the container's coordinates
        private float _lastSpan;
        private float _lastAngle;

        private PointF _deltaTranslation;
        /// <summary>
        /// Scales multiply, so 1 is "no change". Rotations and translations add, so 0 is "no
        /// change".
        /// </summary>
        private float _deltaScale = 1f;
        private float _deltaRotation;
        private PointF _cumulativeTranslation;
        private float _cumulativeScale = 1f;
        private float _cumulativeRotation;

        public bool SingleTapUp { get; private set; }

        public bool DoubleTap { get; private set; }

        public SwipeDirection? SwipeDirection { get; private set; }

        /// <summary>
        /// A finger is on the screen.
        /// </summary>
        public bool AnyGestureInProgress { get; private set; }

        /// <summary>
        /// The fingers moved further than a tap allows.
        /// </summary>
        public bool MoveInProgress { get; private set; }

        /// <summary>
        /// Two or more fingers are on the screen.
        /// </summary>
        public bool PinchInProgress { get; private set; }

        /// <summary>
        /// The center of the fingers on the screen, in the container's coordinates.
        /// </summary>
        public PointF FocusPoint { get; private set; }

        public ManipulationDelta CumulativeManipulation =>
            new ManipulationDelta(_cumulativeTranslation, _cumulativeScale, _cumulativeRotation);

        /// <summary>
        /// The change since the last call.
        /// </summary>
        public ManipulationDelta TakeDelta()
        {
            // Deltas add up over all events between two calls, then reset to no change.
            var delta = new ManipulationDelta(_deltaTranslation, _deltaScale, _deltaRotation);
            _deltaTranslation = default(PointF);
            _deltaScale = 1f;
            _deltaRotation = 0f;
            return delta;
        }

        /// <param name="e">The event in the coordinates of the manipulated content (translation, pinch).</param>
        /// <param name="screenEvent">The same event in screen pixels (tap and swipe detection).</param>
        public void OnTouchEvent(MotionEvent e, MotionEvent screenEvent)
        {
            // These are cleared on every event, so each is true only for the event that set it.
            // Read them right after each call.
            SingleTapUp = false;
            DoubleTap = false;
            SwipeDirection = null;

            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    StartGesture(e, screenEvent);
                    break;
                case MotionEventActions.PointerDown:
                    // A second finger rules out a tap and starts the move at once, without waiting
                    // for the slop.
                    _isTapCandidate = false;
                    MoveInProgress = true;
                    StartFingers(e, -1);
                    break;
                case MotionEventActions.PointerUp:
                    // The leaving finger is still counted in this event, so it is left out
                    // explicitly and the focus and span are taken from the fingers that stay.
                    StartFingers(e, e.ActionIndex);
                    break;
                case MotionEventActions.Move:
                    Track(e, screenEvent);
                    break;
                case MotionEventActions.Up:
                    // The last position is taken in before the gesture ends.
                    Track(e, screenEvent);
                    EndGesture(screenEvent);
                    break;
                case MotionEventActions.Cancel:
                    // A cancelled gesture gives no tap or swipe.
                    AnyGestureInProgress = MoveInProgress = PinchInProgress = false;
                    break;
            }
        }

        private void StartGesture(MotionEvent e, MotionEvent screenEvent)
        {
            AnyGestureInProgress = true;
            MoveInProgress = false;
            _isTapCandidate = true;
            _pinchOccurred = false;
            _downOnScreen = GetFocus(screenEvent, -1);
            _downTime = screenEvent.EventTime;

            // Drops any delta left unread from the previous gesture.
            TakeDelta();
            _cumulativeTranslation = default(PointF);
            _cumulativeScale = 1f;
            _cumulativeRotation = 0f;

            StartFingers(e, -1);
        }

        /// <summary>
        /// The number of fingers changed: measure anew from here, so that nothing jumps.
        /// </summary>
        private void StartFingers(MotionEvent e, int leavingPointerIndex)
        {
            FocusPoint = GetFocus(e, leavingPointerIndex);
            // During PointerUp the leaving finger is still part of PointerCount.
            var fingers = e.PointerCount - (leavingPointerIndex >= 0 ? 1 : 0);
            PinchInProgress = fingers >= 2;
            if (PinchInProgress)
            {
                _pinchOccurred = true;
                GetSpanAndAngle(e, leavingPointerIndex, out _lastSpan, out _lastAngle);
            }
        }

        private void Track(MotionEvent e, MotionEvent screenEvent)
        {
            if (!AnyGestureInProgress)
                return;

            // The slop is measured in screen pixels, so zooming the content does not change how
            // far a finger must go.
            if (!MoveInProgress && Distance(GetFocus(screenEvent, -1), _downOnScreen) > TouchSlop)
            {
                MoveInProgress = true;
                _isTapCandidate = false;
            }

            // until the fingers leave the tap area nothing moves; then the whole way from the start counts
            var focus = GetFocus(e, -1);
            if (MoveInProgress)
            {
                var translation = new PointF(focus.X - FocusPoint.X, focus.Y - FocusPoint.Y);
                _deltaTranslation = _deltaTranslation.Add(translation);
                _cumulativeTranslation = _cumulativeTranslation.Add(translation);
                FocusPoint = focus;
            }

            // The second check keeps the second pointer index in range.
            if (PinchInProgress && e.PointerCount >= 2)
            {
                GetSpanAndAngle(e, -1, out var span, out var angle);
                // A zero span, with both fingers on one spot, would divide by zero, so the scale
                // is left unchanged. For example, a span that grows from 100 to 200 gives a scale
                // of 2.
                if (_lastSpan > 0 && span > 0)
                {
                    var scale = span / _lastSpan;
                    _deltaScale *= scale;
                    _cumulativeScale *= scale;
                }

                // An angle that wraps past ±180 becomes a small step. For example, 170 before and
                // -170 now gives 340, which becomes -20.
                var rotation = NormalizeAngle(_lastAngle - angle);
                _deltaRotation += rotation;
                _cumulativeRotation += rotation;

                _lastSpan = span;
                _lastAngle = angle;
            }
        }

        private void EndGesture(MotionEvent screenEvent)
        {
            var upOnScreen = GetFocus(screenEvent, -1);
            var upTime = screenEvent.EventTime;
            // _pinchOccurred keeps a gesture counted as a pinch even if only one finger is left at
            // the up.
            var wasPinch = PinchInProgress || _pinchOccurred;
            AnyGestureInProgress = MoveInProgress = PinchInProgress = false;

            if (_isTapCandidate && upTime - _downTime <= TapTimeoutInMillis)
            {
                // For example, with the last tap up at 1000 ms, an up at 1250 ms within
                // DoubleTapSlop is a double tap.
                if (upTime <= _lastTapTime + DoubleTapTimeoutInMillis && Distance(upOnScreen, _lastTapOnScreen) <= DoubleTapSlop)
                {
                    DoubleTap = true;
                    // Resetting here makes a third tap start a new pair instead of making another
                    // double tap.
                    _lastTapTime = long.MinValue;
                }
                else
                {
                    SingleTapUp = true;
                    _lastTapTime = upTime;
                    _lastTapOnScreen = upOnScreen;
                }
                return;
            }

            var duration = upTime - _downTime;
            // A press still inside the slop but too long is neither a tap nor a swipe. A zero
            // duration would divide by zero.
            if (wasPinch || _isTapCandidate || duration <= 0)
                return;

            var dx = upOnScreen.X - _downOnScreen.X;
            var dy = upOnScreen.Y - _downOnScreen.Y;
            // Speed is averaged from down to up. For example, 600 px in 300 ms gives 2000 px/s.
            var velocity = Distance(upOnScreen, _downOnScreen) * 1000f / duration;
            if (velocity < SwipeVelocity)
                return;

            // A tie counts as horizontal.
            if (Math.Abs(dx) >= Math.Abs(dy))
                SwipeDirection = dx > 0 ? Gestures.SwipeDirection.LeftToRight : Gestures.SwipeDirection.RightToLeft;
            else
                SwipeDirection = dy > 0 ? Gestures.SwipeDirection.TopToBottom : Gestures.SwipeDirection.BottomToTop;
        }

        private static PointF GetFocus(MotionEvent e, int excludedPointerIndex)
        {
            float x = 0, y = 0;
            var count = 0;
            for (var i = 0; i < e.PointerCount; i++)
            {
                if (i == excludedPointerIndex) continue;
                x += e.GetX(i);
                y += e.GetY(i);
                count++;
            }
            // With no finger left, the result is the zero point.
            return count == 0 ? default(PointF) : new PointF(x / count, y / count);
        }

        /// <summary>
        /// Distance and angle (degrees, clockwise on the screen) between the first two fingers.
        /// </summary>
        private static void GetSpanAndAngle(MotionEvent e, int excludedPointerIndex, out float span, out float angle)
        {
            // These are the first two indexes other than the excluded one. Excluding 0 gives 1 and
            // 2, and excluding 1 gives 0 and 2. With a single finger, both are the same, so the
            // span is 0.
            var first = excludedPointerIndex == 0 ? 1 : 0;
            var second = first + 1 == excludedPointerIndex ? first + 2 : first + 1;
            if (second >= e.PointerCount)
                second = first;

            var dx = e.GetX(second) - e.GetX(first);
            var dy = e.GetY(second) - e.GetY(first);
            span = (float)Math.Sqrt(dx * dx + dy * dy);
            angle = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
        }

        /// <summary>
        /// The result is always in [-180, 180].
        /// </summary>
        private static float NormalizeAngle(float degrees)
        {
            while (degrees > 180) degrees -= 360;
            while (degrees < -180) degrees += 360;
            return degrees;
        }

        private static float Distance(PointF a, PointF b)
        {
            var dx = a.X - b.X;
            var dy = a.Y - b.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
