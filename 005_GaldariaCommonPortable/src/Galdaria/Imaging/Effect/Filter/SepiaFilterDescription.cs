/*
 * Describes a sepia tint by intensity. A new instance starts at 0.5 and is on, while Reset drops
 * it to 0, which turns it off because IsOn needs a positive value.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class SepiaFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (1)]
        public float Intensity { get; set; } = 0.5f;

        public override string Name
        {
            get { return AppResources.Sepia; }
        }

        public override bool IsOn
        {
            get { return Intensity > 0; }
        }

        public SepiaFilterDescription () { }

        public override void Reset ()
        {
            Intensity = 0;
        }
    }
}
