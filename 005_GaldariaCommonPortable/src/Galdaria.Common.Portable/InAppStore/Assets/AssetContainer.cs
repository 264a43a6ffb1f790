/*
 * Groups the assets of one pack section with display metadata for protobuf storage. The
 * container's kind is taken from its first asset whose type is not None.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class AssetContainer : IDescription
    {
		[ProtoMember(1)]
		public List<AssetModel> Assets { get; set; }

		[ProtoMember(2)]
		public string Name { get; set; }

		[ProtoMember(3)]
		public string Description { get; set; }

		[ProtoMember(4)]
		public FromFolderKeyStorageFileProvider Thumbnail { get; set; }

		[ProtoMember(5)]
		public int OrderingKey { get; set; }

		[ProtoMember(6)]
		public string ProductId { get; set; }

		[ProtoMember(7)]
		public int ProductVersion { get; set; }

		public AssetType AssetType
		{
			get
			{
				// A null Assets list, an empty list or a list of only None-typed assets all yield
				// AssetType.None.
				return Assets?.FirstOrDefault(a => a.Type != AssetType.None)?.Type ?? AssetType.None;
			}
		}

		public AssetContainer()
        {
            Assets = new List<AssetModel>();
        }

		/// <summary>
		/// Shown in the debugger as, e.g., "Container: Color, Count: 3"; Count prints blank when
		/// Assets is null.
		/// </summary>
		private string DebuggerDisplay { get { return string.Format("Container: {0}, Count: {1}", AssetType, Assets?.Count); } }
    }

}
