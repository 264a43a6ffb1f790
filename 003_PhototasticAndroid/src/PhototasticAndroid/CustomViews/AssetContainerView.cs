/*
 * A vertical LinearLayout with a tab RecyclerView at its natural height on top and a FrameLayout
 * below that takes the remaining height; ShowContent swaps the single view shown in that frame.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;

namespace PhototasticAndroid.CustomViews
{
    /// <summary>
    /// A row of asset container tabs and, below it, the content of the selected container.
    /// Filled by <see cref="PhototasticAndroid.Controls.AssetContainerViewCustomizer"/>.
    /// </summary>
    public class AssetContainerView : LinearLayout
    {
        public RecyclerView ContainersRecyclerView { get; }

        public FrameLayout ContentView { get; }

        public AssetContainerView(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;

            ContainersRecyclerView = new RecyclerView(context);
            ContainersRecyclerView.SetDefaultRecyclerViewStyle();
            AddView(ContainersRecyclerView, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            ContentView = new FrameLayout(context);
            // A height of 0 with weight 1 makes the frame fill exactly the height the tab row
            // leaves.
            AddView(ContentView, new LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1f));
        }

        public void ShowContent(View content)
        {
            // Clearing first keeps at most one content view in the frame.
            ContentView.RemoveAllViews();
            (content.Parent as ViewGroup)?.RemoveView(content);
            // The content was detached from any old parent just above, because AddView throws on a
            // view that still has a parent; it then fills the frame.
            ContentView.AddView(content, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }
    }
}
