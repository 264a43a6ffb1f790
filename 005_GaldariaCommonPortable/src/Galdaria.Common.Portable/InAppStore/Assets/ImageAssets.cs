/*
 * Defines image asset types for protobuf storage. ImageAsset carries local thumbnail and full-size
 * file providers, server URLs and a lock flag, and the subclasses add server, design and trending
 * data. Design assets are built from server DTOs, with every URL passed through
 * NetworkApiConstants.GetAssetServerUrl. The ProtoInclude tags identify the stored subtype, so
 * they must not change once data has been saved.
 */
using System;
using System.Collections.Generic;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Network;
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    [ProtoInclude(101, typeof(ServerImageAsset))]
    [ProtoInclude(102, typeof(NinePatchAsset))]
    [ProtoInclude(103, typeof(CollageStateAsset))]
    [ProtoInclude(105, typeof(DesignAsset))]
	public class ImageAsset : AssetModel
	{
		[ProtoMember(1)]
		public FromFolderKeyStorageFileProvider Thumbnail { get; set; }

		[ProtoMember(2)]
		public FromFolderKeyStorageFileProvider FullSize { get; set; }

		[ProtoMember(3)]
		public string ThumbnailUrl;

		[ProtoMember(4)]
		public string AssetDownloadUrl;

        //is design locked or not
		[ProtoMember(5)]
		public bool IsLocked;

		/// <summary>
		/// Both path properties return null when no provider is set, instead of throwing.
		/// </summary>
		public string ThumbnailPath { get { return Thumbnail != null ? Thumbnail.FullPath : null; } }
		public string FullSizePath { get { return FullSize != null ? FullSize.FullPath : null; } }
	}

    [ProtoContract]
    [ProtoInclude(101, typeof(TileFrameAsset))]
    public class ServerImageAsset : ImageAsset
	{
		[ProtoMember(8)]
		public bool IsPurchasedInOldVersion;
	}

    [ProtoContract]
    public class DesignAsset : ImageAsset
    {
        [ProtoMember(6)]
        public string FullSizeImageUrl;

        [ProtoMember(7)]
        public int NumberOfPhotos { get; set; }

        [ProtoMember(8)]
        public int Width { get; set; }

        [ProtoMember(9)]
        public int Height { get; set; }

        [ProtoMember(10)]
        public int Id { get; set; }


        public double Aspect
        {
            // This is double division, so Height 0 gives infinity or NaN rather than an exception;
            // 1080 by 1920 gives 0.5625.
            get { return ((double)Width) / ((double)Height); }
        }
        /// <summary>
        /// Copies the id, URLs, lock flag and dimensions from the DTO; designDto must be non-null.
        /// </summary>
        public DesignAsset(DesignDto designDto)
        {
            this.Id = designDto.Id;
            this.ThumbnailUrl = NetworkApiConstants.GetAssetServerUrl(designDto.ThumbnailImageUrl);
            this.FullSizeImageUrl = NetworkApiConstants.GetAssetServerUrl(designDto.FullSizeImageUrl);
            this.AssetDownloadUrl = NetworkApiConstants.GetAssetServerUrl(designDto.AssetDownloadUrl);
            this.IsLocked = designDto.IsLocked;
            this.Width = designDto.Width;
            this.Height = designDto.Height;
        }

        /// <summary>
        /// Parameterless constructor for protobuf-net, which needs one unless SkipConstructor is
        /// set.
        /// </summary>
        public DesignAsset()
        {

        }
    }
    /// <summary>
    /// SkipConstructor lets protobuf create instances without running a constructor, because this
    /// class only declares the DTO-taking one.
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    public class TrendingDesignAsset : DesignAsset
    {
        [ProtoMember(12)]
        public DateTime CreatedAt { get; set; }

        [ProtoMember(13)]
        public string ProductId { get; set; }

        [ProtoMember(14)]
        public List<KeyValuePair<string, string>> PackName { get; set; }

        [ProtoMember(15)]
        public bool IsPurchased { get; set; }

        /// <summary>
        /// Maps DesignId to Id, rewrites the URLs through GetAssetServerUrl, and copies the pack
        /// name, purchase, lock and creation data.
        /// </summary>
        public TrendingDesignAsset(TrendingDesignDto trendingDesign)
        {
            this.Id = trendingDesign.DesignId;
            this.ThumbnailUrl = NetworkApiConstants.GetAssetServerUrl(trendingDesign.ThumbnailImageUrl);
            this.FullSizeImageUrl = NetworkApiConstants.GetAssetServerUrl(trendingDesign.FullSizeImageUrl);
            this.AssetDownloadUrl = NetworkApiConstants.GetAssetServerUrl(trendingDesign.AssetDownloadUrl);
            this.CreatedAt = trendingDesign.CreatedAt;
            this.ProductId = trendingDesign.ProductId;
            this.PackName = trendingDesign.PackName;
            this.IsPurchased = trendingDesign.IsPurchased;
            this.IsLocked = trendingDesign.IsLocked;

        }
    }
}
