/*
 * Protobuf-serializable file reference that stores a raw file name and returns it through
 * ToPlatformPathSeparator on every read of FullPath.
 */
using Galdaria.Common.Portable.Extensions;
using ProtoBuf;

namespace Galdaria.Common.Portable.StorageFiles
{
	[ProtoContract]
	public class FromFileNameStorageFileProvider : IStorageFileProvider
	{
		/// <summary>
		/// Kept exactly as set; only the getter applies the separator conversion.
		/// </summary>
		private string _fileName;

		[ProtoMember(1)]
		public string FullPath
		{
			get { return _fileName.ToPlatformPathSeparator();}
			set { _fileName = value; }
		}

		public FromFileNameStorageFileProvider()
		{

		}

		public FromFileNameStorageFileProvider(string fileName)
		{
			FullPath = fileName;
		}
	}
}
