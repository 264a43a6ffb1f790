/*
 * Protocol Buffers contract describing one design: its image and asset URLs, size, photo count and
 * lock state.
 */
using ProtoBuf;

namespace Galdaria.Common.Portable.Models
{
    [ProtoContract]
    public class DesignDto
    {
        /// <summary>
        /// The wire format matches members by these tags, so renumbering breaks existing data.
        /// </summary>
        [ProtoMember(1)]
        public string ThumbnailImageUrl { get; set; }

        [ProtoMember(2)]
        public string AssetDownloadUrl { get; set; }

        [ProtoMember(3)]
        public string FullSizeImageUrl { get; set; }

        [ProtoMember(4)] 
        public int NumberOfPhotos { get; set; }

        /// <summary>
        /// Starts at 1 when no value is supplied.
        /// </summary>
        [ProtoMember(5)]
        public float Aspect { get; set; } = 1;

        [ProtoMember(6)]
        public bool IsLocked { get; set; }

        [ProtoMember(7)]
        public int Width { get; set; }

        [ProtoMember(8)]
        public int Height { get; set; }

        [ProtoMember(9)]
        public int Id { get; set; }

    }
}
