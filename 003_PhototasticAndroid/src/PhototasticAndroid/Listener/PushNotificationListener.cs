/*
 * Forwards every scroll-state change to a caller-supplied callback after the base handling,
 * passing the RecyclerView but not the new state; a null callback does nothing.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace PhototasticAndroid.Listeners
{
    public class RecyclerViewOnScrollListener : RecyclerView.OnScrollListener
    {
        private readonly Action<RecyclerView> _onScrollStateChanged;

        public RecyclerViewOnScrollListener(Action<RecyclerView> onScrollStateChanged)
        {
            _onScrollStateChanged = onScrollStateChanged;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
            _onScrollStateChanged?.Invoke(recyclerView);
        }
    }
}
