using System.Collections.ObjectModel;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Phototastic.Common.ProductAssets
{
    /// <summary>
    /// The collections are ObservableCollection, so bound views see changes. DisplayedAssets
    /// reflects the current filtering, and Name, ThumbnailUrl and IsExpanded are settable.
    /// </summary>
    public interface IAssetContainer
    {
        bool IsExpanded { get; set; }
        string Name { get; set; }
        string ThumbnailUrl { get; set; }

        /// <summary>
        /// Gets <see cref="AssetModel"/>s with a thumbnailUri
        /// </summary>
        ObservableCollection<AssetModel> ServerAssets { get; }

        /// <summary>
        /// Gets the displayed assets based on the current filtering.
        /// </summary>
        ObservableCollection<AssetModel> DisplayedAssets { get; }

        AssetType AssetType { get; }
    }
}
