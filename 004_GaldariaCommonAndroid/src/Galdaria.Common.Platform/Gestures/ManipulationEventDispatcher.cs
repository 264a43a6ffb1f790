/*
 * Turns the gesture flags of a CombinedGestureListener into manipulation, tap, double-tap and
 * swipe calls on an IManipulationEventReceiver, aimed at the view that has focus. Each touch event
 * goes through DispatchEvents, which checks single tap, double tap and swipe first; each of these
 * ends any running manipulation before it is reported. Otherwise the event starts a manipulation,
 * adds a delta while a gesture is in progress, or completes the manipulation once none is. The
 * _started flag carries this state between events. The listener flags are read as they stand, so
 * the listener must be fed the event before this call.
 */
using System;
using Android.Views;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Platform.Gestures
{
    class ManipulationEventDispatcher : INotLoggable
    {
        private readonly CombinedGestureListener _combinedGestureListener;
        private readonly IManipulationEventReceiver _manipulationEventReceiver;
        /// <summary>
        /// One delta args instance, bound to the listener, is refilled and sent again on every
        /// delta instead of being allocated per event.
        /// </summary>
        private readonly ManipulationDeltaEventArgs _delta;

        private View _focusedView;

        public ManipulationEventDispatcher(CombinedGestureListener combinedGestureListener,
            IManipulationEventReceiver manipulationEventReceiver)
        {
            _combinedGestureListener = combinedGestureListener;
            _manipulationEventReceiver = manipulationEventReceiver;
            _delta = new ManipulationDeltaEventArgs(combinedGestureListener);
        }

        /// <summary>
        /// True between a successful start and the next completion; it decides which branch
        /// DispatchEvents takes.
        /// </summary>
        private bool _started;

        /// <summary>
        /// Per-axis absolute value of the running sum of delta translations, reset when a
        /// manipulation starts.
        /// </summary>
        private PointF _absCumulativeTranslation;

        /// <summary>
        /// Set from the pointer count of each incoming event and cleared on completion, so
        /// completion reports the count from the last event seen.
        /// </summary>
        bool _twoOrMoreFingersUsed;

        /// <summary>
        /// Cast of the focused view, used only in the tap log messages.
        /// </summary>
        IManipulatable FocusedManipulatable => (IManipulatable)_focusedView;

        /// <summary>
        /// Returns true only when the receiver cancelled a starting manipulation, which tells the
        /// caller not to mark the touch as handled. Every other path returns false, including one
        /// where an exception is caught and reported to analytics.
        /// </summary>
        public bool DispatchEvents(Android.Views.View.TouchEventArgs e, PointF coordInCollage, View focusedView)
        {
            try
            {
                _twoOrMoreFingersUsed = e.Event.PointerCount > 1;

                _focusedView = focusedView;
                // coordInCollage is in the collage container's space; this maps it into the
                // focused view's own space for TapCoordinate.
                PointF coord = _focusedView.TransformPointByMatrix(coordInCollage);
                // Single tap is tested before double tap and swipe, and each branch returns at
                // once, so when several flags are set on one event only the first match is
                // reported.
                if (_combinedGestureListener.SingleTapUp)
                {
                    this.LogInfo(String.Format("SingleTap {0} {1}", coordInCollage, FocusedManipulatable));
                    HandleManipulationCompleted();
                    _manipulationEventReceiver.Tap(focusedView, new TapEventArgs()
                    {
                        TapContainer = focusedView, TapCoordinate = coord, TapCoordinateInParentContainer = coordInCollage,
                    });
                    return false;
                }

                if (_combinedGestureListener.DoubleTap)
                {
                    this.LogInfo(String.Format("DoubleTap {0} {1}  TapCoord {2}", coordInCollage, FocusedManipulatable, coord));
                    HandleManipulationCompleted();
                    _manipulationEventReceiver.DoubleTap(focusedView, new TapEventArgs()
                    {
                        TapContainer = focusedView,
                        TapCoordinate = coord,
                        TapCoordinateInParentContainer = coordInCollage,
                    });
                    return false;
                }

                if (_combinedGestureListener.SwipeDirection.HasValue)
                {
                    HandleManipulationCompleted();
                    _manipulationEventReceiver.Swipe(focusedView, new SwipeEventArgs()
                    {
                        SwipeDirection = _combinedGestureListener.SwipeDirection.Value
                    });
                    return false;
                }

                // if start
                if (!_started)
                {
                    // OnStart may cancel the Manipulation, then we need to return here
                    if (!HandleManipulationStart(coordInCollage, coord, e))
                    {
                        return true;
                    }
                }
                // if delta
                else if (_combinedGestureListener.AnyGestureInProgress)
                {
                    HandleManipulationDelta(coordInCollage);
                }
                // if completed
                else if (_started)
                {
                    HandleManipulationCompleted();
                }
            }
            catch (Exception ex)
            {
                Phototastic.Common.Environment.CommonAppEnvironment.Current.Analytics.LogHandledException(ex, "DispatchEvents");
            }

            return false;
        }


        /// <summary>
        /// Refills the shared delta from the listener, then folds its translation into the absolute
        /// total. For example, a total of (3, 0) plus a delta of (-5, 2) gives (2, 2).
        /// </summary>
        void HandleManipulationDelta(PointF coordParent)
        {
            this.LogInfo("Delta");
            // ReadValuesFromListener requires the Action to be updated first, so that the listener
            // state can be reset.
            _delta.ReadValuesFromListener(_twoOrMoreFingersUsed);
            // With several fingers the parent coordinate keeps its last single-finger value.
            if (!_twoOrMoreFingersUsed)
            {
                _delta.CoordinateInParent = coordParent;
            }

            _absCumulativeTranslation = new PointF(Math.Abs(_absCumulativeTranslation.X + _delta.DeltaManipulation.Translation.X),
            Math.Abs(_absCumulativeTranslation.Y + _delta.DeltaManipulation.Translation.Y));

            _manipulationEventReceiver.ManipulationDelta(_focusedView, _delta);
        }

        /// <summary>
        /// Lets the receiver veto through Cancel. On a veto the touch event is marked unhandled and
        /// the dispatcher stays idle, so the next event tries to start again.
        /// </summary>
        private bool HandleManipulationStart(PointF coordParent, PointF coord, Android.Views.View.TouchEventArgs originalEvent)
        {
            var manipulationArgs = new ManipulationStartedEventArgs()
            {
                TapCoordinateInParentContainer = coordParent,
                TapCoordinate = coord,
            };

            _manipulationEventReceiver.ManipulationStarted(_focusedView, manipulationArgs);

            if (manipulationArgs.Cancel)
            {
                originalEvent.Handled = false;
                _started = false;
                this.LogInfo("Cancelled");
                return false;
            }

            _absCumulativeTranslation = default(PointF);
            _started = true;
            this.LogInfo("Started");

            return true;
        }

        /// <summary>
        /// Does nothing unless a manipulation is running, which lets the tap and swipe branches
        /// call it unconditionally.
        /// </summary>
        private void HandleManipulationCompleted()
        {

            if (!_started)
            {
                return;
            }

            this.LogInfo("Completed");
            _manipulationEventReceiver.ManipulationCompleted(_focusedView, new ManipulationCompletedEventArgs()
            {
                TwoFingersWereUsed = _twoOrMoreFingersUsed
            });

            _twoOrMoreFingersUsed = false;
            _started = false;
        }
    }
}
