/*
 * An exposure step, stored under tag 104 of FilterImageConsumerBase; it is on for any Gain other
 * than exactly 0, and Reset returns Gain to 0.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class ExposureFilterDescription
        : FilterImageConsumerBase
    {
        /// <summary>
        /// Exposure change; 0 leaves the image unchanged, positive values brighten.
        /// </summary>
        [ProtoMember(1)]
        public float Gain { get; set; }

        public override string Name
        {
            get { return AppResources.Exposure; }
        }

        public override bool IsOn
        {
            get { return Gain != 0; }
        }

        public ExposureFilterDescription(float gain)
        {
            Gain = gain;
        }

        /// <summary>
        /// Leaves Gain at 0, so a step built this way stays off until Gain is set.
        /// </summary>
        public ExposureFilterDescription() { }

        public override void Reset()
        {
            Gain = 0;
        }
    }
}
