/*
 * Pauses Glide image loading during fast flings and resumes it when scrolling slows, when the user
 * touches the list, or when the list stops.
 */
using Android.App;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Application = Android.App.Application;

namespace PhototasticAndroid.Listeners
{
    public class ImagePickerRecyclerViewOnScrollListner : RecyclerView.OnScrollListener
    {
        private const int FLING_JUMP_LOW_THRESHOLD = 80;
        /// <summary>
        /// The gap between the two thresholds keeps the state steady. With loads paused, a
        /// per-callback dy of 50 resumes them; with loads running, 150 pauses them; 100 changes
        /// nothing either way.
        /// </summary>
        private const int FLING_JUMP_HIGH_THRESHOLD = 120;

        private bool dragging = false;
        private RequestManager _glide;

        public ImagePickerRecyclerViewOnScrollListner()
        {
            // Bound to the application context, so pausing here affects every Glide request made
            // through that application-level manager.
            _glide = Glide.With(Application.Context);
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            dragging = newState == RecyclerView.ScrollStateDragging;

            if (_glide.IsPaused)
            {
                // Settling, the state during a fling, leaves loads paused. Touching the list or
                // stopping it resumes them.
                if (newState == RecyclerView.ScrollStateDragging || newState == RecyclerView.ScrollStateIdle)
                {
                    _glide.ResumeRequests();
                }
            }
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            // resume or pause the glide request manager on fling based on an arbitrary threshold for dy
            // reference: https://stackoverflow.com/a/37352806
            if (!dragging)
            {
                int absoluteDY = System.Math.Abs(dy);

                bool glideIsPaused = _glide.IsPaused;

                if (glideIsPaused && absoluteDY < FLING_JUMP_LOW_THRESHOLD)
                {
                    _glide.ResumeRequests();
                }
                else if (!glideIsPaused && FLING_JUMP_HIGH_THRESHOLD < absoluteDY)
                {
                    _glide.PauseRequests();
                }
            }
        }
    }
}
