/*
 * Asset holding only a mask file from a folder-keyed storage provider.
 */
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    public class TileMaskAsset : AssetModel
    {
		[ProtoMember(1)]
		public FromFolderKeyStorageFileProvider Mask { get; set; }
	}
}
