/*
 * Shows one child at a time and swaps it with a slide: the old view gets an out animation and is
 * removed, and the new one is added with an in animation. Offsets use the container's current
 * width or height, so LeftIn on a 300-pixel-wide view slides it from x 300 to 0, over
 * AnimationDuration milliseconds.
 */
using Android.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace Galdaria.Common.Platform.Controls.Transition
{
    /// <summary>
    /// A container that shows one view at a time and slides the old view out and the new one in.
    /// </summary>
    public class TransitionView : FrameLayout
    {
        private View _current;

        public int AnimationDuration { get; set; }

        public TransitionView() : base(Application.Context)
        {
        }

        /// <summary>Replaces the shown view with <paramref name="view"/> (null: shows nothing).</summary>
        public void AnimateView(View view, TransitionDirection inDirection, TransitionDirection outDirection)
        {
            var old = _current;
            _current = view;

            // When the same view is passed again, nothing animates and it stays in place.
            if (old != null && old != view)
            {
                var outAnimation = CreateAnimation(outDirection);
                if (outAnimation != null)
                    old.StartAnimation(outAnimation);
                RemoveView(old);
            }

            // A null view leaves the container empty after the old view is removed.
            if (view == null || view == old)
                return;

            (view.Parent as ViewGroup)?.RemoveView(view);
            // The view is added full width with its own height.
            AddView(view, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            var inAnimation = CreateAnimation(inDirection);
            if (inAnimation != null)
                view.StartAnimation(inAnimation);
        }

        private global::Android.Views.Animations.Animation CreateAnimation(TransitionDirection direction)
        {
            // Before layout, width and height are 0, so the slide has no distance to move.
            float w = Width, h = Height;
            global::Android.Views.Animations.Animation animation;
            switch (direction)
            {
                case TransitionDirection.LeftIn: animation = new TranslateAnimation(w, 0, 0, 0); break;
                case TransitionDirection.RightIn: animation = new TranslateAnimation(-w, 0, 0, 0); break;
                case TransitionDirection.BottomIn: animation = new TranslateAnimation(0, 0, h, 0); break;
                case TransitionDirection.TopIn: animation = new TranslateAnimation(0, 0, -h, 0); break;
                case TransitionDirection.LeftOut: animation = new TranslateAnimation(0, -w, 0, 0); break;
                case TransitionDirection.RightOut: animation = new TranslateAnimation(0, w, 0, 0); break;
                case TransitionDirection.BottomOut: animation = new TranslateAnimation(0, 0, 0, h); break;
                case TransitionDirection.TopOut: animation = new TranslateAnimation(0, 0, 0, -h); break;
                // An unknown direction gives no animation, so the view simply appears or
                // disappears.
                default: return null;
            }
            animation.Duration = AnimationDuration;
            return animation;
        }
    }
}
