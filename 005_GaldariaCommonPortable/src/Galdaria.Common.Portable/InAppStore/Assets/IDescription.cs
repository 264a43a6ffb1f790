/*
 * Common description data for store items (name, text, thumbnail, ordering key and product
 * identity), extended for product packs that add a folder key and a list of asset containers.
 */
using System.Collections.Generic;

using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    public interface IDescription
    {
        string Name { get; set; }

        string Description { get; set; }

        FromFolderKeyStorageFileProvider Thumbnail { get; set; }

        int OrderingKey { get; set; }

        string ProductId { get; set; }

        int ProductVersion { get; set; }
    }

    public interface IProductPackModel : IDescription
    {
        string FolderKey { get; set; }

        List<AssetContainer> AssetContainers { get; set; }

        /// <summary>
        /// Works on AssetContainers, so it has something to act on only once that list has been
        /// set.
        /// </summary>
        void SetAssetContainersMissingAttributes();
    }
}
