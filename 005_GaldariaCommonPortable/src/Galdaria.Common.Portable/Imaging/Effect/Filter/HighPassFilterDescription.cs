/*
 * Describes a high-pass image filter whose only protobuf-serialized setting is KernelSize, with 0
 * meaning off. IsOn compares against that value, Reset restores it, and CreateDefaultEditor builds
 * a numeric editor tied to KernelSize by name and labelled with the Smoothness resource.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Resources;
using Galdaria.Imaging.Effect;
using Galdaria.Imaging.Effect.FilterEditors;

namespace Galdaria.Common.Portable.Imaging.Effect.Filter
{
    [ProtoContract()]
    public class HighPassFilterDescription : FilterImageConsumerBase
    {
        [ProtoMember(1)]
        public int KernelSize { get; set; }

        public static int KernelSizeOffValue { get => 0; }

        public override string Name => AppResources.HighPass;

		/// <summary>
		/// Any nonzero size, including a negative one, counts as on.
		/// </summary>
		public override bool IsOn => KernelSize != KernelSizeOffValue;

		public HighPassFilterDescription(int kernelSize)
        {
            KernelSize = kernelSize;
        }

        public HighPassFilterDescription()
        {

        }

        public override void Reset()
        {
			KernelSize = KernelSizeOffValue;
        }

        public static NumericFilterEditorModel CreateDefaultEditor()
        {
            return new NumericFilterEditorModel(0, 4, nameof(KernelSize))
            {
                Name = AppResources.Smoothness
            };
        }
    }
}
