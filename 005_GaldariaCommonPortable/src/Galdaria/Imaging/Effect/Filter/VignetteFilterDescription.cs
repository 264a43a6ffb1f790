/*
 * Describes a vignette by its amount, boundary curve and colour. Amount 0 means off, so a new
 * instance starts off even though Curve and Color already hold defaults. Each static editor
 * property returns a fresh editor: Amount and Curve range over 0 to 1 (100 / 100 is 1), and a
 * colour picker covers Color.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Media;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class VignetteFilterDescription
        : FilterImageConsumerBase
    {
        /// <summary>
        /// Amount is the value shown under the Size label by DefaultAmountEditor.
        /// </summary>
        [ProtoMember(1)]
        public float Amount { get; set; }

        /// <summary>
        /// A number between 0 and 1 that controls the curvedness of the
        /// vignette boundary.
        /// </summary>
        [ProtoMember (2)]
        public float Curve { get; set; } = 0.3f;

        /// <summary>
        /// The color of the vignette.
        /// </summary>
        [ProtoMember (3)]
        public Color Color { get; set; } = Color.Black;

        public override string Name
        {
            get { return AppResources.Vignette; }
        }

        public override bool IsOn
        {
            get { return Amount != 0; }
        }

        public static NumericFilterEditorModel DefaultAmountEditor
        {
            get
            {
                return new NumericFilterEditorModel (0, 100 / 100, nameof ( Amount ),
                    AppResources.Size);
            }
        }

        public static NumericFilterEditorModel DefaultCurvednessEditor
        {
            get
            {
                return new NumericFilterEditorModel (0, 100 / 100, nameof ( Curve ),
                    AppResources.Curvedness);
            }
        }

        public static ColorFilterEditorModel DefaultColorEditor
        {
            get
            {
                return new ColorFilterEditorModel (nameof ( Color ),
                    AppResources.Color);
            }
        }

        /// <summary>
        /// Restores the same values the property initializers give, 0.3 and black, so the two
        /// places must change together.
        /// </summary>
        public override void Reset ()
        {
            Amount = 0;
            Color = Color.Black;
            Curve = 0.3f;
        }
    }
}
