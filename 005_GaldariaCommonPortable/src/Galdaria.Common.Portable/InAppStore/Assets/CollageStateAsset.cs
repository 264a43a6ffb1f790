/*
 * Image asset that also references a stored collage state file, a photo count and an aspect value.
 */
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
	public class CollageStateAsset : ImageAsset
    {
		[ProtoMember(1)]
		public FromFolderKeyStorageFileProvider CollageStateFile { get; set; }

		[ProtoMember(2)]
		public int NumberOfPhotos { get; set; }

		[ProtoMember(3)]
		public float Aspect { get; set; }
	}
}
