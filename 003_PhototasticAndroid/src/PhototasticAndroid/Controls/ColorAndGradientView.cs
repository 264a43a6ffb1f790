/*
 * Builds a horizontal list of colour and gradient swatches from several asset containers and keeps
 * at most one swatch selected across them. A click clears the selection in every other container,
 * then reports the clicked container's selected asset, if it has one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;

namespace PhototasticAndroid.Controls
{
    /// <summary>
    /// The colour and gradient swatches of several asset containers, one block beside the other in a horizontal list.
    /// One swatch is selected across all blocks; selecting it reports its asset.
    /// </summary>
    public class ColorAndGradientView
    {
        private readonly ObservableCollection<IAssetContainer> _assetContainers;
        private readonly Action<AssetModel> _selectedAssetChanged;
        private readonly int _numberOfRows;

        public ColorAndGradientView(ObservableCollection<IAssetContainer> assetContainers, Action<AssetModel> selectedAssetChanged, int numberOfRows = 2)
        {
            _assetContainers = assetContainers;
            _selectedAssetChanged = selectedAssetChanged;
            _numberOfRows = numberOfRows;
        }

        public View GetView()
        {
            // Each call builds a new list, using the application context.
            var recyclerView = new RecyclerView(Application.Context);
            recyclerView.SetDefaultRecyclerViewStyle();
            recyclerView.SetViewGroup_MatchParent_Size();
            recyclerView.SetAdapter(new ColorAndGradientContainerAdapter(_assetContainers, OnItemClick, _numberOfRows));
            return recyclerView;
        }

        private void OnItemClick(IAssetContainer clickedContainer)
        {
            // The clicked container keeps its own selection. Containers that are not
            // AssetContainerViewModel are left alone.
            foreach (var container in _assetContainers.OfType<AssetContainerViewModel>().Where(c => c != clickedContainer))
            {
                container.SelectedAsset = null;
            }

            // Nothing is reported when the clicked container is not a view model or has no
            // selected asset.
            var selectedAsset = (clickedContainer as AssetContainerViewModel)?.SelectedAsset;
            if (selectedAsset != null)
            {
                _selectedAssetChanged?.Invoke(selectedAsset);
            }
        }
    }
}
