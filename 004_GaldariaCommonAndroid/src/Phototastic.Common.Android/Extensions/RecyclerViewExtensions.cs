using System;
using AndroidX.RecyclerView.Widget;
using Galdaria.Common.Platform.Extensions;

namespace Phototastic.Common.Android.Extensions
{
    public static class RecyclerViewExtensions
    {
        /// <summary>
        /// A single row (or column) list.
        /// </summary>
        public static void SetDefaultRecyclerViewStyle(this RecyclerView recyclerView, bool isVertical = false)
        {
            // Horizontal unless asked otherwise.
            var orientation = isVertical ? LinearLayoutManager.Vertical : LinearLayoutManager.Horizontal;
            // false: items are not reversed, so item 0 is at the start.
            recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context, orientation, false));
        }

        /// <summary>
        /// The horizontal asset list of an adjustment control, filling the space it gets.
        /// </summary>
        public static void SetAssetRecyclerView(this RecyclerView recyclerView)
        {
            recyclerView.SetDefaultRecyclerViewStyle();
            recyclerView.SetViewGroup_MatchParent_Size();
        }

        /// <summary>
        /// A grid with the given number of rows that scrolls horizontally.
        /// </summary>
        public static void SetGridLayoutManager(this RecyclerView recyclerView, int numberOfRows)
        {
            // With horizontal orientation, the span count is the number of rows.
            recyclerView.SetLayoutManager(new GridLayoutManager(recyclerView.Context, numberOfRows, GridLayoutManager.Horizontal, false));
        }

        /// <summary>
        /// The font list of the text controls: font names in two rows, scrolling horizontally, filling the space it gets.
        /// </summary>
        public static void SetTextFontRecyclerView(this RecyclerView recyclerView)
        {
            recyclerView.SetGridLayoutManager(2);
            recyclerView.SetViewGroup_MatchParent_Size();
        }

        /// <summary>
        /// When the selected item sits at the edge of the visible part, scrolls one item further so that the user sees there is more.
        /// </summary>
        public static void ScrollIfMoreItemsToShowFromSelectedItem(this RecyclerView recyclerView, int position)
        {
            // GridLayoutManager derives from LinearLayoutManager, so grids pass this check too.
            // Other layout managers and empty lists do nothing.
            var layoutManager = recyclerView.GetLayoutManager() as LinearLayoutManager;
            var itemCount = recyclerView.GetAdapter()?.ItemCount ?? 0;
            if (layoutManager == null || itemCount == 0)
                return;

            // Both Find methods return -1 when no item is completely visible. Example: 10 items,
            // last fully visible is 4. Selecting 4 scrolls to 5, and selecting 9 stays at 9.
            if (position >= layoutManager.FindLastCompletelyVisibleItemPosition())
                recyclerView.SmoothScrollToPosition(Math.Min(position + 1, itemCount - 1));
            else if (position <= layoutManager.FindFirstCompletelyVisibleItemPosition())
                recyclerView.SmoothScrollToPosition(Math.Max(position - 1, 0));
        }
    }
}
