/*
 * Describes a tiling step with no adjustable values, so it is always on and Reset has nothing to
 * restore.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class TileFilterDescription
        : FilterImageConsumerBase
    {
        public override string Name { get { return AppResources.Tile; } }

        public override bool IsOn { get { return true; } }

        public override void Reset () { }
    }
}
