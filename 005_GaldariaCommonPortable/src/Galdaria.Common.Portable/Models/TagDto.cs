/*
 * Protocol Buffers contract for a named, ordered tag and the images listed under it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Galdaria.Common.Portable.Models
{
    [ProtoContract]
    public class TagDto
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public string ImagePath { get; set; }

        [ProtoMember(4)]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Each entry is an ImageDto serialized under its own tags.
        /// </summary>
        [ProtoMember(5)]
        public List<ImageDto> Images { get; set; }
    }
}
