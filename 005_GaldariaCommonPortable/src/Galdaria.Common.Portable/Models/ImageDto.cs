/*
 * Protocol Buffers contract for one image with full and thumbnail paths, a paid flag and its asset
 * type.
 */
using Galdaria.Common.Portable.InAppStore.Assets;
using ProtoBuf;

namespace Galdaria.Common.Portable.Models
{
    [ProtoContract]
    public class ImageDto
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public string ImagePath { get; set; }

        [ProtoMember(3)]
        public string ThumbnailImagePath { get; set; }

        [ProtoMember(4)]
        public bool IsPaid { get; set; }

        /// <summary>
        /// The enum travels as its numeric value.
        /// </summary>
        [ProtoMember(5)]
        public AssetType AssetType { get; set; }
    }
}
