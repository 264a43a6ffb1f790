using System;
using System.Collections.ObjectModel;
using Android.Views;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;

namespace PhototasticAndroid.Controls
{
    /// <summary>
    /// Fills an <see cref="AssetContainerView"/>: one tab per asset container; choosing a tab shows the view
    /// that <c>getContainerView</c> makes for it. A tab whose view is null (e.g. one that opens the gallery) leaves the content as it is.
    /// </summary>
    public class AssetContainerViewCustomizer
    {
        public void CustomizeAppearance(AssetContainerView view, ObservableCollection<IAssetContainer> assetContainers,
            Func<int, View> getContainerView, int defaultSelectedPosition, bool showTagThumbnail)
        {
            void ShowContainer(int position)
            {
                var content = getContainerView(position);
                if (content != null)
                {
                    view.ShowContent(content);
                }
            }

            var adapter = new AssetContainerAdapter(assetContainers, ShowContainer, defaultSelectedPosition, showTagThumbnail);
            view.ContainersRecyclerView.SetAdapter(adapter);

            ShowContainer(defaultSelectedPosition);
            view.ContainersRecyclerView.ScrollToPosition(defaultSelectedPosition);
        }
    }
}
