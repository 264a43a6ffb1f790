/*
 * Provides a placeholder list entry that satisfies IAssetContainer with fixed values, alongside
 * the template and data context it inherits. Name, expansion state, click action and both
 * thumbnail forms are bindable and raise change notifications. The container-facing members are
 * constant: never locked, a count of 1, two empty asset collections and no status. The count does
 * not come from DisplayedAssets, unlike AssetContainerViewModel, where lock state and count derive
 * from that collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.StorageFiles;

namespace Phototastic.Common.ProductAssets
{
    public class FakeAssetContainerViewModel : DataTemplateAndDataContext, IAssetContainer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isExpanded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Action clickAction;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        FromFolderKeyStorageFileProvider thumbnail;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string thumbnailUrl;

        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, System.StringComparison.Ordinal)) return;
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value) return;
                isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// Only stored and announced here; running it is left to whoever reads the property.
        /// </summary>
        public Action ClickAction
        {
            get => clickAction;
            set
            {
                if (Equals(clickAction, value)) return;
                clickAction = value;
                RaisePropertyChanged(nameof(ClickAction));
            }
        }

        /// <summary>
        /// Kept separately from ThumbnailUrl; setting one never updates the other.
        /// </summary>
        public FromFolderKeyStorageFileProvider Thumbnail
        {
            get => thumbnail;
            set
            {
                if (Equals(thumbnail, value)) return;
                thumbnail = value;
                RaisePropertyChanged(nameof(Thumbnail));
            }
        }

        public string ThumbnailUrl
        {
            get => thumbnailUrl;
            set
            {
                if (string.Equals(thumbnailUrl, value, System.StringComparison.Ordinal)) return;
                thumbnailUrl = value;
                RaisePropertyChanged(nameof(ThumbnailUrl));
            }
        }

        /// <summary>
        /// Never assigned, so it always holds the enum's default value.
        /// </summary>
        public AssetType AssetType { get; }
        public bool IsLocked => false;
        /// <summary>
        /// Fixed at 1 even though DisplayedAssets stays empty, so consumers that go by the count
        /// treat the entry as non-empty.
        /// </summary>
        public int AssetCount => 1;
        public ObservableCollection<AssetModel> ServerAssets { get; } = new ObservableCollection<AssetModel>();
        public ObservableCollection<AssetModel> DisplayedAssets { get; } = new ObservableCollection<AssetModel>();
        /// <summary>
        /// Always null.
        /// </summary>
        public ProductStatus? Status => null;
    }
}
