/*
 * A contrast step of a filter chain, stored by protobuf under tag 102 of FilterImageConsumerBase;
 * any Contrast other than exactly 0 turns it on, and Reset sets it back to 0, which changes
 * nothing.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class ContrastFilterDescription
        : FilterImageConsumerBase
    {
        /// <summary>
        /// Between -1 (flat grey) and 1 (full contrast); 0 leaves the image unchanged.
        /// </summary>
        [ProtoMember(1)]
        public float Contrast { get; set; }

        public override string Name
        {
            get { return AppResources.Contrast; }
        }

        public override bool IsOn
        {
            get { return Contrast != 0; }
        }

        public override void Reset()
        {
            Contrast = 0;
        }
    }
}
