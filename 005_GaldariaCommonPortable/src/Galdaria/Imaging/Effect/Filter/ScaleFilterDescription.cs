/*
 * Describes a scaling step with a scale value and a nearest-neighbour flag, both serialized. It is
 * on only while Scale is above 0, and Reset returns Scale to 0 without touching the flag.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class ScaleFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (1)]
        public float Scale { get; set; }

        [ProtoMember (2)]
        public bool UseNearestNeighbor { get; set; }

        public static float ScaleOffValue
        {
            get { return 0; }
        }

        public override string Name
        {
            get { return AppResources.Scale; }
        }

        public override bool IsOn
        {
            get { return Scale > ScaleOffValue; }
        }


        public ScaleFilterDescription (float cont)
        {
            Scale = cont;
        }

        public ScaleFilterDescription () { }

        public override void Reset ()
        {
            Scale = ScaleOffValue;
        }

        public static NumericFilterEditorModel CreateDefaultEditor ()
        {
            // The integer divisions give -1 to 1, so any value picked below 0 on this editor
            // leaves IsOn false.
            return new NumericFilterEditorModel (-100 / 100, 100 / 100, nameof ( Scale ), AppResources.Scale);
        }
    }
}
