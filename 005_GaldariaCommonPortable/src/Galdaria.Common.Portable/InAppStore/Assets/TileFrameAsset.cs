/*
 * Server image asset that also carries a stored frame mask file.
 */
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    public class TileFrameAsset : ServerImageAsset
	{
		[ProtoMember(1)]
		public FromFolderKeyStorageFileProvider FrameMask { get; set; }
	}
}
