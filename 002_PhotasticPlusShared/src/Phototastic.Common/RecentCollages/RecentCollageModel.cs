using ProtoBuf;

namespace Phototastic.Common.RecentCollages
{
    /// <summary>
    /// A saved collage as "Your creations" lists it.
    /// </summary>
    [ProtoContract]
    public class RecentCollageModel
    {
        /// <summary>The collage's key: the name of its folder in the collage store.</summary>
        [ProtoMember(1)]
        public string Key { get; set; }

        [ProtoMember(2)]
        public string ThumbnailPath { get; set; }

        /// <summary>Unix time (ms) of the last save; it tells apart thumbnails of the same path.</summary>
        [ProtoMember(3)]
        public long LastSaveTimestamp { get; set; }

        /// <summary>The asset container of the design the collage was made from, if any.</summary>
        [ProtoMember(4)]
        public string AssetContainerName { get; set; }
    }
}
