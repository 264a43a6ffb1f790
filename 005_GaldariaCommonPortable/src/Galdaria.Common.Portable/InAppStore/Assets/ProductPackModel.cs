/*
 * Describes a purchasable product pack for protobuf storage: its folder key, id, metadata and
 * asset containers. Containers that lack their own metadata inherit the pack's values through
 * SetAssetContainersMissingAttributes.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Storage;
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
	public class ProductPackModel : IProductPackModel
    {
		[ProtoMember(1)]
		public string FolderKey { get; set; }

        [ProtoMember(2)]
		public string ProductId { get; set; }

        [ProtoMember(3)]
		public int OrderingKey {get; set;}

		[ProtoMember(4)]
		public string Name { get; set; }

		[ProtoMember(5)]
		public string Description { get; set; }

		[ProtoMember(6)]
		public FromFolderKeyStorageFileProvider Thumbnail { get; set; }

        [ProtoMember(7)]
		public List<AssetContainer> AssetContainers { get; set; }

		[ProtoMember(8)]
		public int ProductVersion { get; set; }

        /// <summary>
        /// For backward compatability a lot of fields are missing retreive them from the global field
        /// </summary>
        public void SetAssetContainersMissingAttributes()
        {
            // Each pass fills one attribute only on containers that lack it; AssetContainers must
            // not be null.
            foreach (var container in AssetContainers.Where(a => a.Thumbnail == null))
            {
                container.Thumbnail = this.Thumbnail;
            }

            foreach (var container in AssetContainers.Where(a => a.Name.IsNullOrWhiteSpace()))
            {
                container.Name = this.Name;
            }

            foreach (var container in AssetContainers.Where(a => a.Description.IsNullOrWhiteSpace()))
            {
                container.Description = this.Description;
            }

            // Zero or negative ordering keys count as unset.
            foreach (var container in AssetContainers.Where(a => a.OrderingKey <= 0))
            {
                container.OrderingKey = this.OrderingKey;
            }

            // Unlike the fields above, ProductId is overwritten on every container, so each
            // container carries its pack's id.
            foreach (var container in AssetContainers)
            {
                container.ProductId  = this.ProductId;
            }
        }
    }
}
