/*
 * Describes an erode or dilate step by mode and kernel size, both serialized. It is on only while
 * the kernel size is above 0, and Reset returns the size to 0 but keeps the mode. Name is the
 * mode's enum text, such as Erode.
 */
using ProtoBuf;
using Galdaria.Imaging.Effect.FilterEditors;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class MorphologyFilterDescription
        : FilterImageConsumerBase
    {
        public enum Mode
        {
            Erode,
            Dilate
        }

        [ProtoMember(1)]
        public int KernelSize { get; set; }

        [ProtoMember(2)]
        public Mode MorphMode { get; set; }

        public override string Name { get { return MorphMode.ToString (); } }

        public override bool IsOn { get { return KernelSize > 0; } }


        public MorphologyFilterDescription (int kernelSize)
        {
            KernelSize = kernelSize;
        }

        public MorphologyFilterDescription () { }

        public override void Reset ()
        {
            KernelSize = 0;
        }
    }
}
