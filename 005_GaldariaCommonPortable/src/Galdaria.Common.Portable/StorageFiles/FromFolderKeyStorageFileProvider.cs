/*
 * File reference stored as a folder key plus a relative path, both protobuf members, so the
 * location survives serialization while FullPath is resolved on each read through
 * FolderRegistry.Current.
 */
using System;
using System.IO;
using Galdaria.Common.Portable.StorageFolders;
using ProtoBuf;

namespace Galdaria.Common.Portable.StorageFiles
{
	[ProtoContract]
	public class FromFolderKeyStorageFileProvider : IStorageFileProvider
	{
		[ProtoMember(1)]
		public string Key { get; set; }
		[ProtoMember(2)]
		public string RelativePath { get; set; }

		public string FullPath
		{
			// A null Key yields a null path; otherwise a key not registered in
			// FolderRegistry.Current throws FolderNameRegistryException, and Uri.LocalPath turns
			// the combined path into a local path.
			get { return Key != null ? new Uri(Path.Combine(FolderRegistry.Current.GetFolderName(Key), RelativePath)).LocalPath : null; }
		}

		public FromFolderKeyStorageFileProvider(KnownLocation location, string relativePath):this(FolderRegistry.GetKeyName(location), relativePath) {}
		public FromFolderKeyStorageFileProvider(string key, string relativePath)
		{
			Key = key;
			RelativePath = relativePath;
		}

		public FromFolderKeyStorageFileProvider()
		{

		}
	}
}
