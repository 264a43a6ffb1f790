/*
 * Describes a hue shift held as one float, where 0 means off: IsOn checks for any other value and
 * Reset returns Hue to 0. It also implements IFilterImageSource, and its display name comes from
 * the ColorSource resource.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class HueFilterDescription
        : FilterImageConsumerBase, IFilterImageSource
    {
        [ProtoMember(1)]
        public float Hue { get; set; }

        public static float HueOffValue { get { return 0; } }

        public override string Name
        {
            get { return AppResources.ColorSource; }
        }

        public override bool IsOn
        {
            get { return Hue != HueOffValue; }
        }


        public HueFilterDescription (float hue)
        {
            Hue = hue;
        }

        public HueFilterDescription () { }

        public override void Reset ()
        {
            Hue = HueOffValue;
        }

        public static NumericFilterEditorModel CreateDefaultEditor ()
        {
            // -100 / 100 and 100 / 100 are integer divisions, giving an editor range of exactly -1
            // to 1.
            return new NumericFilterEditorModel (-100 / 100, 100 / 100, nameof (Hue))
            {
                Name = AppResources.Hue
            };
        }
    }
}
