/*
 * A RecyclerView preset for asset grids: a non-reversed GridLayoutManager with the given span
 * count and orientation, full-parent size, and a SpacesItemDecoration of 4.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Galdaria.Common.Platform.Extensions;
using PhototasticAndroid.Screens.Start.Store;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.AssetSelection
{
    public class AssetsGridView : RecyclerView
    {
        public AssetsGridView(int numRowsOrCols,int orientation) : base(Android.App.Application.Context)
        {
            // numRowsOrCols is the span count: rows when scrolling horizontally, columns when
            // vertical.
            this.SetLayoutManager(new GridLayoutManager(Android.App.Application.Context, numRowsOrCols,orientation,false));
            this.SetViewGroup_MatchParent_Size();
            this.AddItemDecoration(new SpacesItemDecoration(4));
        }
    }
}
