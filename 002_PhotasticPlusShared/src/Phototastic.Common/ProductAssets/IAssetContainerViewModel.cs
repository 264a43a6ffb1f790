/*
 * Read-only view-model facade over an asset group: its name, its asset type and an observable list
 * of displayed assets.
 */
using System.Collections.ObjectModel;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Phototastic.Common.ProductAssets
{
    public interface IAssetContainerViewModel
    {
        string Name { get; }
        ObservableCollection<AssetModel> DisplayedAssets { get; }
        AssetType AssetType { get; }
    }
}
