/*
 * A Gaussian blur step stored under tag 105 of FilterImageConsumerBase; it is on only for a
 * positive KernelSize, so 0 and any negative size such as -2 both leave it off.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class GaussianBlurFilterDescription
        : FilterImageConsumerBase
    {
        /// <summary>
        /// The blur radius in pixels; 0 means no blur.
        /// </summary>
        [ProtoMember(1)]
        public float KernelSize { get; set; }

        public override string Name
        {
            get { return AppResources.Blur; }
        }

        public override bool IsOn
        {
            get { return KernelSize > 0; }
        }

        public override void Reset()
        {
            KernelSize = 0;
        }
    }
}
