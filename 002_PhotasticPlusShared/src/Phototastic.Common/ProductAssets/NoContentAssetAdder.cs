/*
 * Puts placeholder entries at the front of asset lists so a user can pick "no content" or "no
 * colour". AddNoContentAssets chooses by the container's type. Colour and gradient containers get
 * a clone with a no-colour entry added to the matching AppAssets collection. Image-type containers
 * get a no-content image at index 0. The insertion helpers look at the first item before
 * inserting, so repeated calls don't stack placeholders. Each placeholder image points to a file
 * under the mobile application folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Galdaria.Common.Portable;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.StorageFolders;
namespace Phototastic.Common.ProductAssets
{
    public static class NoContentAssetAdder
    {
        public static void AddNoContentAssets(AssetContainerViewModel vm, AppAssets appAssets)
        {
            // Empty containers get no placeholder, so a category with nothing to show stays empty.
            if (vm.DisplayedAssets.Count == 0) return;
            // The type is captured before any change and written back onto whatever item ends up
            // at index 0, including a newly inserted placeholder.
            var initialType = vm.AssetType;
            if (vm.AssetType == AssetType.BWColor)
            {
                AddNullColorsOrGradients(vm, appAssets.ColorsWithNull);
            }
            if (vm.AssetType == AssetType.BWGradient)
            {
                AddNullColorsOrGradients(vm, appAssets.GradientsWithNull);
            }
            if (vm.AssetType == AssetType.Background ||
                vm.AssetType == AssetType.TileFrame ||
                vm.AssetType == AssetType.CollageFrame ||
                vm.AssetType == AssetType.TextSticker ||
                vm.AssetType == AssetType.TileMask
            )
            {
                AddNoContentAsset(vm);
            }
            if (vm.DisplayedAssets.Any()) vm.DisplayedAssets.First().Type = initialType;
        }

        public static void AddNoContentForServerAsset(AssetContainerViewModel assetContainer)
        {
            if (assetContainer.AssetType == AssetType.Background ||
                assetContainer.AssetType == AssetType.TileFrame ||
                assetContainer.AssetType == AssetType.TextSticker ||
                assetContainer.AssetType == AssetType.TileMask ||
                assetContainer.AssetType == AssetType.CollageFrame ||
                assetContainer.AssetType == AssetType.Light)
            {
                var firstAsset = assetContainer.ServerAssets?.FirstOrDefault() as ServerImageAsset;
                // The placeholder built below sets only ThumbnailUrl, so a first server asset
                // without a download URL is taken as a placeholder already in place, and nothing
                // is inserted again.
                if (firstAsset != null && firstAsset.AssetDownloadUrl == null)
                {
                    return;
                }
                // The key pairs the application folder with a fixed relative path, and FullPath
                // gives the local file location used as the thumbnail.
                var noAssetKey = new FromFolderKeyStorageFileProvider
                {
                    Key = FolderRegistry.GetKeyName(KnownLocation.MobileApplicationFolder),
                    RelativePath = GlobalConstants.Common.NoContentAssetRelativePath
                };
                var noAssetAsset = new ServerImageAsset
                {
                    ThumbnailUrl = noAssetKey.FullPath
                };
                assetContainer.ServerAssets?.Insert(0, noAssetAsset);
            }
        }

        public static void AddNoContentAsset(IAssetContainerViewModel assetContainer)
        {
            // This uses the same duplicate guard as the server version, keyed on FullSize, because
            // the placeholder carries only a Thumbnail. A null DisplayedAssets skips both the
            // check and the insert.
            var firstAsset = assetContainer.DisplayedAssets?.FirstOrDefault() as ImageAsset;

            if (firstAsset != null && firstAsset.FullSize == null)
            {
                return;
            }
            var noAssetKey = new FromFolderKeyStorageFileProvider
            {
                Key = FolderRegistry.GetKeyName(KnownLocation.MobileApplicationFolder),
                RelativePath = GlobalConstants.Common.NoContentAssetRelativePath
            };
            var noAssetAsset = new ImageAsset
            {
                Thumbnail = noAssetKey
            };
            assetContainer.DisplayedAssets?.Insert(0, noAssetAsset);
        }

        /// <summary>
        /// Matches AddNoContentAsset except for the image path. Because both use the same
        /// first-item guard, whichever runs first on a container stops the other from inserting.
        /// </summary>
        public static void AddNoColorAsset(IAssetContainerViewModel assetContainer)
        {
            var firstAsset = assetContainer.DisplayedAssets?.FirstOrDefault() as ImageAsset;

            if (firstAsset != null && firstAsset.FullSize == null)
            {
                return;
            }
            var noColorKey = new FromFolderKeyStorageFileProvider
            {
                Key = FolderRegistry.GetKeyName(KnownLocation.MobileApplicationFolder),
                RelativePath = GlobalConstants.Common.NoColorAssetRelativePath
            };
            var noColorAsset = new ImageAsset
            {
                Thumbnail = noColorKey
            };
            assetContainer.DisplayedAssets?.Insert(0, noColorAsset);
        }

        private static void AddNullColorsOrGradients(AssetContainerViewModel colors, ObservableCollection<AssetContainerViewModel> container)
        {
            // Looks for an existing null entry with the same ProductId. Only a match that already
            // has displayed assets stops the add; no match, or a match with no assets, gets a new
            // clone appended.
            var nullAsset = container.FirstOrDefault(a => a.ProductId == colors.ProductId);
            if (nullAsset?.DisplayedAssets?.Count > 0) return;
            var clone = CreateCloneWithNullAsset(colors, true);
            container.Add(clone);
        }

        /// <summary>
        /// Builds the null-entry copy by dropping the second displayed item and putting a no-colour
        /// placeholder first. Example: [A, B, C] becomes [A, C] and then [no-colour, A, C]. With
        /// fewer than two displayed items, Skip(1).First() throws InvalidOperationException.
        /// </summary>
        private static AssetContainerViewModel CreateCloneWithNullAsset(AssetContainerViewModel colorsAssetContainerViewModel, bool removeSecondItem)
        {
            var clone = colorsAssetContainerViewModel.Clone();
            if (removeSecondItem)
            {
                clone.DisplayedAssets.Remove(clone.DisplayedAssets.Skip(1).First());
            }
            AddNoColorAsset(clone);
            return clone;
        }
    }
}
