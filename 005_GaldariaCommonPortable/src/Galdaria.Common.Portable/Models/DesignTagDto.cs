/*
 * Protocol Buffers contract for a purchasable tag grouping designs, with product ids, artwork
 * URLs, ordering and purchase state.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Galdaria.Common.Portable.Models
{
    [ProtoContract]
    public class DesignTagDto 
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public string ProductId { get; set; }

        /// <summary>
        /// Names are held as a list of string key-value pairs, so duplicate keys are possible.
        /// </summary>
        [ProtoMember(3)]
        public List<KeyValuePair<string, string>> NamePerCulture { get; set; }

        [ProtoMember(4)]
        public string ProductThumbnailUrl { get; set; }

        [ProtoMember(5)]
        public string ProductBackgroundUrl { get; set; }

        [ProtoMember(6)]
        public int OrderingKey { get; set; }

        /// <summary>
        /// Nests full DesignDto contracts, which serialize with their own tag numbers.
        /// </summary>
        [ProtoMember(7)]
        public List<DesignDto> Designs { get; set; }

        [ProtoMember(8)]
        public int ProductDescription { get; set; }

        [ProtoMember(9)]
        public bool IsPurchased { get; set; }

        [ProtoMember(10)]
        public string ColorCode { get; set; }
    } 
}
