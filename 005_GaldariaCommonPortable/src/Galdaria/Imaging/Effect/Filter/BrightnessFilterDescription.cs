/*
 * A brightness step of a filter chain, stored by protobuf under tag 101 of
 * FilterImageConsumerBase; it counts as on for any Brightness other than exactly 0, and Reset
 * returns it to 0.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class BrightnessFilterDescription
        : FilterImageConsumerBase
    {
        /// <summary>
        /// Between -1 (black) and 1 (white); 0 leaves the image unchanged.
        /// </summary>
        [ProtoMember(1)]
        public float Brightness { get; set; }

        public override string Name
        {
            get { return AppResources.Brightness; }
        }

        public override bool IsOn
        {
            get { return Brightness != 0; }
        }

        public override void Reset()
        {
            Brightness = 0;
        }
    }
}
