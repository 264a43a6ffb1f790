/*
 * Adds spacing around each RecyclerView item: the left, top and bottom edges get the given space
 * and the right edge gets none. With a space of 8, two items stacked vertically end up 16 pixels
 * apart, because one item's bottom space and the next item's top space add up.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhototasticAndroid.Screens.Start.Store
{
    public class SpacesItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly int _space;
        public SpacesItemDecoration(int space) => _space = space;

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            outRect.Set(_space, _space, 0, _space);
        }
    }
}
