/*
 * Describes a saturation multiplier where 1 leaves the image unchanged: IsOn compares against 1
 * and Reset returns to it. SaturationOffValue and the checks write 100 / 100, an integer division
 * equal to 1.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class SaturationFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (1)]
        public float Saturation { get; set; }

        public static float SaturationOffValue
        {
            get { return 100 / 100; }
        }

        public override string Name
        {
            get { return AppResources.Saturation; }
        }

        public override bool IsOn
        {
            get { return Saturation != 100 / 100; }
        }


        public SaturationFilterDescription (float sat)
        {
            Saturation = sat;
        }

        public SaturationFilterDescription () { }

        public static NumericFilterEditorModel CreateDefaultEditor ()
        {
            // 200 / 100 is integer division giving 2, so the editor spans 0 to 2 with the off
            // value 1 at its middle.
            return new NumericFilterEditorModel (0, 200 / 100, nameof (Saturation))
            {
                Name = AppResources.Saturation
            };
        }

        public override void Reset ()
        {
            Saturation = 100 / 100;
        }
    }
}
