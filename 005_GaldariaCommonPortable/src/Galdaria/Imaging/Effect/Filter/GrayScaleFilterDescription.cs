/*
 * A greyscale switch stored under tag 106 of FilterImageConsumerBase; a new step starts on, and
 * Reset turns it off.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class GrayScaleFilterDescription
        : FilterImageConsumerBase
    {
        /// <summary>
        /// Required so that false is written; protobuf-net otherwise drops a false bool, and the
        /// true initializer would turn it back on when read.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool GrayScale { get; set; } = true;

        public override string Name
        {
            get { return AppResources.GrayScale; }
        }

        public override bool IsOn
        {
            get { return GrayScale; }
        }

        public GrayScaleFilterDescription() { }

        public override void Reset()
        {
            GrayScale = false;
        }
    }
}
