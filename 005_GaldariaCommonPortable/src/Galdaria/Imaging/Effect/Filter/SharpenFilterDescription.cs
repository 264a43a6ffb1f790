/*
 * Describes a sharpen step with a threshold and an amount; only Amount decides whether it is on,
 * and Reset sets both to 0. The two static editors each cover 0 to 10, binding Threshold under the
 * Sensitivity label and Amount under SharpenAmount.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;

using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class SharpenFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (1)]
        public float Threshold { get; set; }

        [ProtoMember (2)]
        public float Amount { get; set; }

        public override string Name
        {
            get { return AppResources.Sharpen; }
        }

        public override bool IsOn
        {
            get { return Amount > 0; }
        }

        /// <summary>
        /// Each read builds a new editor instance, so changes made to one copy do not carry over to
        /// the next.
        /// </summary>
        public static NumericFilterEditorModel DefaultSensitivityEditor
        {
            get
            {
                return new NumericFilterEditorModel (0, 10, nameof ( Threshold ),
                    AppResources.Sensitivity);
            }
        }

        public static NumericFilterEditorModel DefaultAmountEditor
        {
            get
            {
                return new NumericFilterEditorModel (0, 10, nameof ( Amount ),
                    AppResources.SharpenAmount);
            }
        }

        public SharpenFilterDescription () { }

        public override void Reset ()
        {
            Threshold = Amount = 0;
        }
    }
}
