/*
 * A LinearLayout whose own drawing is handed to a pluggable ICanvasDrawer. Setting CanvasDrawer
 * toggles the view's will-not-draw flag, so OnDraw runs only while a drawer is set. OnDraw paints
 * the base layout first, then lets the drawer paint on the same canvas, with this view passed
 * along.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System;
using Galdaria.Common.Platform.DebugLog;
using View = Android.Views.View;

namespace Galdaria.Common.Platform.Controls
{
    public abstract class CanvasDrawableLinearViewGroup : LinearLayout, ILoggable
    {
        ICanvasDrawer _canvasDrawer = null;
        public ICanvasDrawer CanvasDrawer
        {
            get => _canvasDrawer;
            set
            {
                _canvasDrawer = value;
                // ViewGroups skip OnDraw while will-not-draw is set, so the flag is cleared only
                // when a drawer exists and plain layouts keep the drawing pass off.
                SetWillNotDraw(_canvasDrawer == null);
            }
        }

        public override Orientation Orientation { get => base.Orientation; set => base.Orientation = value; }

        protected CanvasDrawableLinearViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected CanvasDrawableLinearViewGroup(Context context) : base(context)
        {
            // Only the code-created path forces vertical; the attribute constructors leave
            // orientation to the XML or to LinearLayout's default.
            base.Orientation = Orientation.Vertical;
        }

        protected CanvasDrawableLinearViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CanvasDrawableLinearViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected CanvasDrawableLinearViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            CanvasDrawer?.OnDraw(canvas, this);
        }
    }

}
