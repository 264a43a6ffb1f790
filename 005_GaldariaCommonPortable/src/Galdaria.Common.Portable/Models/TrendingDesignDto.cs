/*
 * Protocol Buffers contract for a design entry in trending or new lists, with URLs, product and
 * design ids, creation time, pack names, size and lock and purchase flags.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Galdaria.Common.Portable.Models
{
    [ProtoContract]
    public class TrendingDesignDto
    {
        [ProtoMember(1)]
        public string ThumbnailImageUrl { get; set; }

        [ProtoMember(2)]
        public string AssetDownloadUrl { get; set; }

        [ProtoMember(3)]
        public string FullSizeImageUrl { get; set; }

        [ProtoMember(4)]
        public string ProductId { get; set; }

        [ProtoMember(5)]
        public int DesignId { get; set; }

        [ProtoMember(6)]
        public bool IsLocked { get; set; }

        [ProtoMember(7)]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Pack names are a list of string key-value pairs, not a dictionary.
        /// </summary>
        [ProtoMember(8)]
        public List<KeyValuePair<string, string>> PackName { get; set; }

        [ProtoMember(9)]
        public bool IsPurchased { get; set; }

        [ProtoMember(10)]
        public int Height { get; set; }

        [ProtoMember(11)]
        public int Width { get; set; }
    }
}
