/*
 * Adapts a store asset pack, or a server tag with its images, into a bindable view model for a
 * pack list. A pack comes from one of two sources. An AssetContainer is copied in through
 * SetAssetContainer, which fills both asset collections. A TagDto builds ServerImageAsset entries
 * into ServerAssets only, leaving DisplayedAssets empty. Lock state and count are derived from
 * DisplayedAssets. Changing that collection in place raises no notification for the derived
 * properties, so in-place edits have to be followed by explicit property-changed calls, as
 * RaiseChanged does. Clone deep-copies the wrapped container through protobuf and builds a fresh
 * view model from the copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Network;
using Galdaria.Common.Portable.Serialization.Implementation;

namespace Phototastic.Common.ProductAssets
{
    /// <summary>
    /// The debugger shows the DebugDisplay string, without quotes, in place of the object.
    /// </summary>
    [DebuggerDisplay("{DebugDisplay,nq}")]
    public class AssetContainerViewModel : ObservableObject, IAssetContainer, IAssetContainerViewModel
    {
        /// <summary>
        /// Kept only so Clone can copy the source model; the TagDto constructor never assigns it,
        /// so it stays null there.
        /// </summary>
        private AssetContainer _assetContainer;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ContainerType type;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AssetModel selectedAsset;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isExpanded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string thumbnailUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string backgroundUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int orderingKey;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string productId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AssetType assetType;
        /// <summary>
        /// Starts as an empty collection, so a new instance reports AssetCount 0 and IsLocked true
        /// until assets are added.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<AssetModel> displayedAssets = new ObservableCollection<AssetModel>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string progressText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isPurchasedInOldVersion;

        public ContainerType Type
        {
            get => type;
            private set
            {
                if (type == value) return;
                type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// Locked means nothing is displayed: a container with an empty or null DisplayedAssets
        /// counts as locked.
        /// </summary>
        public bool IsLocked => AssetCount == 0;

        /// <summary>
        /// Gets appended to by both constructors and is never cleared here, so each
        /// SetAssetContainer call adds the container's assets again.
        /// </summary>
        public ObservableCollection<AssetModel> ServerAssets { get; } = new ObservableCollection<AssetModel>();

        public ObservableCollection<AssetModel> DisplayedAssets
        {
            get => displayedAssets;
            // The derived properties are raised alongside DisplayedAssets because replacing the
            // collection changes their values too.
            set
            {
                if (Equals(displayedAssets, value)) return;
                displayedAssets = value;
                RaisePropertyChanged(nameof(AssetCount));
                RaisePropertyChanged(nameof(IsLocked));
                RaisePropertyChanged(nameof(DebugDisplay));
                RaisePropertyChanged(nameof(DisplayedAssets));
            }
        }

        public AssetModel SelectedAsset
        {
            get => selectedAsset;
            set
            {
                if (Equals(selectedAsset, value)) return;
                selectedAsset = value;
                RaisePropertyChanged(nameof(SelectedAsset));
            }
        }

        /// <summary>
        /// Counts only DisplayedAssets, not ServerAssets, so a tag-built container reports 0 even
        /// when it has server images.
        /// </summary>
        public int AssetCount => DisplayedAssets?.Count ?? 0;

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

        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                // DebugDisplay embeds the name, so it is re-raised together with Name.
                RaisePropertyChanged(nameof(DebugDisplay));
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string ThumbnailUrl
        {
            get => thumbnailUrl;
            set
            {
                if (string.Equals(thumbnailUrl, value, StringComparison.Ordinal)) return;
                thumbnailUrl = value;
                RaisePropertyChanged(nameof(ThumbnailUrl));
            }
        }

        public string BackgroundUrl
        {
            get => backgroundUrl;
            set
            {
                if (string.Equals(backgroundUrl, value, StringComparison.Ordinal)) return;
                backgroundUrl = value;
                RaisePropertyChanged(nameof(BackgroundUrl));
            }
        }

        public int OrderingKey
        {
            get => orderingKey;
            private set
            {
                if (orderingKey == value) return;
                orderingKey = value;
                RaisePropertyChanged(nameof(OrderingKey));
            }
        }

        public string ProductId
        {
            get => productId;
            private set
            {
                if (string.Equals(productId, value, StringComparison.Ordinal)) return;
                productId = value;
                RaisePropertyChanged(nameof(ProductId));
            }
        }

        public AssetType AssetType
        {
            get => assetType;
            private set
            {
                if (assetType == value) return;
                assetType = value;
                RaisePropertyChanged(nameof(DebugDisplay));
                RaisePropertyChanged(nameof(AssetType));
            }
        }

        public string ProgressText
        {
            get => progressText;
            set
            {
                if (string.Equals(progressText, value, StringComparison.Ordinal)) return;
                progressText = value;
                RaisePropertyChanged(nameof(ProgressText));
            }
        }

        /// <summary>
        /// For a pack named "Frames" holding three displayed assets this reads "Frames,{AssetType}
        /// NumAssets: 3".
        /// </summary>
        public string DebugDisplay => $"{Name},{AssetType} NumAssets: {DisplayedAssets?.Count ?? 0}";

        public bool IsPurchasedInOldVersion
        {
            get => isPurchasedInOldVersion;
            set
            {
                if (isPurchasedInOldVersion == value) return;
                isPurchasedInOldVersion = value;
                RaisePropertyChanged(nameof(IsPurchasedInOldVersion));
            }
        }

        public AssetContainerViewModel(AssetContainer assetContainer)
        {
            SetAssetContainer(assetContainer);
        }

        /// <summary>
        /// Builds a server-side pack: Type keeps its default Product, and DisplayedAssets stays
        /// empty, so the pack shows as locked with a count of 0.
        /// </summary>
        public AssetContainerViewModel(TagDto tag, AssetType assetType)
        {
            Name = tag.Name;
            ThumbnailUrl = NetworkApiConstants.GetAssetServerUrl(tag.ImagePath);
            // Must be set before the images are projected, because each ServerImageAsset copies
            // AssetType.
            AssetType = assetType;
            NoContentAssetAdder.AddNoContentForServerAsset(this);
            // Indexes continue after any entry already added to ServerAssets. With one entry
            // present, three images get Index 1, 2 and 3; with none they get 0, 1 and 2.
            var shouldUndelineLastItem = ServerAssets.Any() ? 1 : 0;
            // Each image copies IsPurchasedInOldVersion as it stands at this point, which is still
            // the field's default false.
            ServerAssets.AddRange(tag.Images.Select(x => new ServerImageAsset()
            {
                Type = AssetType,
                ThumbnailUrl = NetworkApiConstants.GetAssetServerUrl(x.ThumbnailImagePath),
                AssetDownloadUrl = NetworkApiConstants.GetAssetServerUrl(x.ImagePath),
                IsLocked = x.IsPaid,
                IsPurchasedInOldVersion = IsPurchasedInOldVersion,
                Index = shouldUndelineLastItem++
            }));
        }

        /// <summary>
        /// Copies the container's fields into the bound properties, raising change notifications
        /// for each one that differs.
        /// </summary>
        public void SetAssetContainer(AssetContainer assetContainer)
        {
            _assetContainer = assetContainer;

            OrderingKey = assetContainer.OrderingKey;
            // This first fill of DisplayedAssets is discarded by the Clear below. ServerAssets,
            // however, keeps what is added here.
            DisplayedAssets.AddRange(assetContainer.Assets);
            ServerAssets.AddRange(assetContainer.Assets);
            Name = assetContainer.Name;
            Type = ContainerType.Assets;
            AssetType = assetContainer.AssetType;
            ProductId = assetContainer.ProductId;

            var thumbnail = assetContainer?.Thumbnail?.FullPath;
            if (CommonAppEnvironment.Current.IsAndroid && !string.IsNullOrWhiteSpace(thumbnail))
            {
                ThumbnailUrl = "file://" + thumbnail;
            }
            else
            {
                ThumbnailUrl = thumbnail;
            }

            // Clearing and re-adding leaves DisplayedAssets holding exactly the container's
            // assets, whatever it held before.
            DisplayedAssets.Clear();
            DisplayedAssets.AddRange(assetContainer.Assets);
            Name = assetContainer.Name;
            Type = ContainerType.Assets;

            // AddRange and Clear act on the existing collection, so the DisplayedAssets setter
            // never runs; without this call, bindings to IsLocked and AssetCount would keep stale
            // values.
            RaiseChanged();
        }

        /// <summary>
        /// The copy holds only state derived from the container; IsExpanded, SelectedAsset,
        /// ProgressText and BackgroundUrl start at their defaults.
        /// </summary>
        public AssetContainerViewModel Clone()
        {
            var serializer = new ProtobufSerializer();
            var newAssetContainer = serializer.ProtoClone(_assetContainer);
            var acvm = new AssetContainerViewModel(newAssetContainer);

            return acvm;
        }

        private void RaiseChanged()
        {
            // The lambda overloads resolve each property name from the expression.
            RaisePropertyChanged(() => IsLocked);
            RaisePropertyChanged(() => DisplayedAssets);
            RaisePropertyChanged(() => AssetCount);
        }

        /// <summary>
        /// Product is the default, and it is kept by tag-built instances; SetAssetContainer always
        /// sets Assets.
        /// </summary>
        public enum ContainerType
        {
            Product,
            Assets
        }
    }
}
