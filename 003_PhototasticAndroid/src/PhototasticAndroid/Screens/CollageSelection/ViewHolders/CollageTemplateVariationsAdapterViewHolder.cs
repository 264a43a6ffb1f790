/*
 * Holder that finds the height-based square layout in an inflated variation row by its id.
 * Alongside it, an item decoration puts the same spacing on all four sides of each item.
 */
using Galdaria.Common.Platform.Controls;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageSelection.ViewModels;

namespace PhototasticAndroid.Screens.CollageSelection.ViewHolders
{
    public class CollageTemplateVariationsAdapterViewHolder : RecyclerView.ViewHolder
    {
        public SquareLayoutBasedOnHeight Layout { get; private set; }

        public CollageTemplateVariationsAdapterViewHolder(View itemView) : base(itemView)
        {
            Layout = itemView.FindViewById<SquareLayoutBasedOnHeight>(Resource.Id.squareLayout);
        }
    }

    public class TemplateItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly int _space;

        public TemplateItemDecoration(int space)
        {
            _space = space;
        }

        public override void GetItemOffsets(Android.Graphics.Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // Each side gets _space, so neighbours sit twice as far apart as an item is from the
            // edge; with space 8 that is a 16 pixel gap.
            outRect.Left = _space;
            outRect.Right = _space;
            outRect.Bottom = _space;
            outRect.Top = _space;
        }
    }
}
