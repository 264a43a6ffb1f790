/*
 * Describes an invert step with no adjustable values, so it always counts as on and Reset has
 * nothing to restore.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class InvertFilterDescription
        : FilterImageConsumerBase
    {
        public override string Name { get; }

        public override bool IsOn { get { return true; } }

        public override void Reset () { }
    }
}
