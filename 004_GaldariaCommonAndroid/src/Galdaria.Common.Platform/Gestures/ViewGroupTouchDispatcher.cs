/*
 * Routes touch events of a zoomable container to the manipulatable children of its first child,
 * the collage container. On a single-finger down it picks the topmost enabled child whose HitTest
 * accepts the touch, or falls back to the collage container, and keeps that focus for the
 * following events. Each event is fed to the gesture listener in collage coordinates. It is then
 * handed to ManipulationEventDispatcher, which turns the listener state into receiver calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Geometry;
using Matrix = Android.Graphics.Matrix;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace Galdaria.Common.Platform.Gestures
{
    public class ViewGroupTouchDispatcher : INotLoggable
    {
        private readonly ViewGroup _touchContainer;
        private readonly CombinedGestureListener _combinedGestureListener;
        private View _focusedView;
        private readonly ManipulationEventDispatcher _manipulationEventDispatcher;

        ViewGroup CollageContainer => (ViewGroup)_touchContainer.GetChildAt(0);

        /// <summary>
        /// Orders children by TranslationZ ascending and then reverses, so the highest child comes
        /// first and wins the hit test. Children with equal Z come out in reverse child order.
        /// </summary>
        private List<IManipulatable> GetChildren()
        {
            return CollageContainer.GetChildren()
                                    .OrderBy(x => x.TranslationZ)
                                    .OfType<IManipulatable>()
                                    .Reverse()
                                    .ToList();

        }

        public ViewGroupTouchDispatcher(ZoomLayout touchContainer, IManipulationEventReceiver manipulationEventReceiver)
        {
            _touchContainer = touchContainer;
            _combinedGestureListener = new CombinedGestureListener();
            _manipulationEventDispatcher = new ManipulationEventDispatcher(_combinedGestureListener, manipulationEventReceiver);
            // The handler stays attached until Dispose removes it.
            _touchContainer.Touch += OnTouch;
        }

        private void OnTouch(object sender, View.TouchEventArgs e)
        {
            try
            {
                var children = GetChildren();

                // Raw pointer position, truncated to whole pixels and then mapped into collage
                // coordinates.
                var tapCoordinate = new PointF((int)e.Event.GetX(), (int)e.Event.GetY());
                var coord = CollageContainer.TransformPointByMatrix(tapCoordinate);

                var action = e.Event.Action & MotionEventActions.Mask;
                this.LogInfo(String.Format("EVENT {0} {1} {2}", action, e.Event.PointerCount, _combinedGestureListener.AnyGestureInProgress));

                // Focus is chosen only at the first finger's down; moves, extra fingers and ups
                // reuse the view chosen then.
                if (action == MotionEventActions.Down && e.Event.PointerCount == 1)
                {
                    _focusedView = null;

                    // find manip that's hit
                    foreach (var child in children)
                    {
                        var cast = (View)child;

                        // Maps the collage-space point into the child's own space before HitTest.
                        var childTap = cast.TransformPointByMatrix(coord);

                        if (!cast.Enabled || !child.HitTest(childTap))
                            continue;

                        _focusedView = cast;
                        break;
                    }

                    if (_focusedView != null)
                    {
                        this.LogInfo(string.Format("Focused {0}", _focusedView.GetType()));
                    }
                }

                // if none, use container
                if (_focusedView == null)
                {
                    _focusedView = CollageContainer;
                }

                Matrix invertTouchMatrix = new Matrix();
                CollageContainer.Matrix.Invert(invertTouchMatrix);

                // e2 is an untransformed copy of the event, taken before e.Event is mapped through
                // the inverse collage matrix. The listener receives both, and the copy is released
                // when the using block ends.
                using (var e2 = MotionEvent.Obtain(e.Event))
                {
                    e.Event.Transform(invertTouchMatrix);
                    _combinedGestureListener.OnTouchEvent(e.Event, e2);
                }

                // A true result means the receiver cancelled the start, which already set Handled
                // to false, so it must not be overwritten here.
                if (_manipulationEventDispatcher.DispatchEvents(e, coord, _focusedView))
                {
                    return;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                Phototastic.Common.Environment.CommonAppEnvironment.Current.Analytics.LogHandledException(ex, "OnTouch");
            }

        }

        /// <summary>
        /// Detaches the touch handler; call it when this dispatcher is discarded.
        /// </summary>
        public void Dispose()
        {
            _touchContainer.Touch -= OnTouch;
        }
    }
}
