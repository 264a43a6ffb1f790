/*
 * Wraps a DesignTagDto product pack as a bindable asset container of type FancyProduct. The
 * constructor copies the pack's fields once. It resolves the culture-specific name through the
 * application services and turns the thumbnail and background paths into asset-server URLs. Name,
 * ThumbnailUrl, ProductId and IsExpanded raise property-changed notifications when set to a
 * different value. OrderingKey, BackgroundUrl, IsPurchased, Designs and ColorCode are fixed once
 * construction ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using GalaSoft.MvvmLight;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Network;
namespace Phototastic.Common.ProductAssets
{
    public class FancyAssetContainerViewModel : ObservableObject, IAssetContainer
    {
        private DesignTagDto ProductPack { get; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value) return;
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        public AssetType AssetType { get; } = AssetType.FancyProduct;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison means names that differ only in case still count as a change
                // and raise a notification.
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
        public ObservableCollection<AssetModel> ServerAssets { get; }
        public ObservableCollection<AssetModel> DisplayedAssets { get; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _thumbnailUrl;
        public string ThumbnailUrl
        {
            get => _thumbnailUrl;
            set
            {
                if (string.Equals(_thumbnailUrl, value, StringComparison.Ordinal)) return;
                _thumbnailUrl = value;
                RaisePropertyChanged(nameof(ThumbnailUrl));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _productId;
        public string ProductId
        {
            get => _productId;
            set
            {
                if (string.Equals(_productId, value, StringComparison.Ordinal)) return;
                _productId = value;
                RaisePropertyChanged(nameof(ProductId));
            }
        }
        public int OrderingKey { get; }
        public string BackgroundUrl { get; }
        public bool IsPurchased { get; }
        public List<DesignAsset> Designs { get; }
        public string ColorCode { get; }

        public FancyAssetContainerViewModel(DesignTagDto productPack)
        {
            ProductPack = productPack;
            // A null pack leaves every property at its default: Name, ProductId and both URLs
            // null, OrderingKey 0, IsPurchased false and Designs null.
            if (ProductPack == null) return;
            Name = CommonAppEnvironment.Current.ApplicationServices.GetCountrySpecificTagName(productPack.NamePerCulture);
            ProductId = ProductPack.ProductId;
            OrderingKey = ProductPack.OrderingKey;
            IsPurchased = ProductPack.IsPurchased;
            ColorCode = ProductPack.ColorCode;
            ThumbnailUrl = NetworkApiConstants.GetAssetServerUrl(ProductPack.ProductThumbnailUrl);
            BackgroundUrl = NetworkApiConstants.GetAssetServerUrl(ProductPack.ProductBackgroundUrl);
            // Without designs, Designs stays null rather than empty, so readers must check for
            // null.
            if (ProductPack.Designs == null) return;

            // OrderBy on a bool puts unlocked designs (false) before locked ones (true), and the
            // sort is stable, so each group keeps the pack's order. Example: [A locked, B open, C
            // open] becomes [B, C, A].
            Designs = ProductPack.Designs.Select(x => new DesignAsset(x)).OrderBy(x => x.IsLocked).ToList() ?? new List<DesignAsset>();
        }
    }
}
