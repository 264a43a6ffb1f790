/*
 * Describes a noise-reduction step with no adjustable values. It always reports itself as on,
 * takes its display name from the app resources, and Reset has nothing to change.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class NoiseReductionFilterDescription
        : FilterImageConsumerBase
    {
        public override string Name
        {
            get { return AppResources.NoiseReduction; }
        }

        public override bool IsOn
        {
            get { return true; }
        }

        public override void Reset () { }
    }
}
