/*
 * Describes a temperature and tint adjustment held as two floats. It counts as on while either one
 * is nonzero, and Reset sets both back to 0.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class TemperatureAndTintFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (1)]
        public float Temperature { get; set; }

        [ProtoMember (2)]
        public float Tint { get; set; }

        public override string Name
        {
            get { return AppResources.TemperatureAndTint; }
        }

        public override bool IsOn
        {
            get { return Temperature != 0 || Tint != 0; }
        }

        /// <summary>
        /// Each read builds a new editor. The integer divisions make both the temperature and tint
        /// editors span -1 to 1, with the off value 0 at the centre.
        /// </summary>
        public static NumericFilterEditorModel DefaultTemperatureEditor
        {
            get
            {
                return new NumericFilterEditorModel (-100 / 100, 100 / 100, nameof ( Temperature ),
                    AppResources.Temperature);
            }
        }

        public static NumericFilterEditorModel DefaultTintEditor
        {
            get
            {
                return new NumericFilterEditorModel (-100 / 100, 100 / 100, nameof ( Tint ),
                    AppResources.Tint);
            }
        }

        public TemperatureAndTintFilterDescription () { }

        public override void Reset ()
        {
            Temperature = Tint = 0;
        }
    }
}
