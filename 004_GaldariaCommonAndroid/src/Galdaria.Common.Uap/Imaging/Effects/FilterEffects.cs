/*
 * Builds the shared catalogue of named filter presets. Each preset starts from the original image,
 * chains adjustment steps with Concat, and receives a name and group from CreateFilter. Reading
 * Effects calls InitEffects each time. InitEffects replaces the static list with a new one holding
 * the 16 Retro presets followed by the 6 Black & White presets. Numeric settings are first
 * converted by small helpers that shift or scale them into the ranges the descriptions take.
 */
using System.Collections.Generic;
using Galdaria.Imaging.Effect;
using Galdaria.Imaging.Effect.Filter;

namespace Galdaria.Common.Uap.Imaging.Effects
{
    public class FilterEffects
    {
        /// <summary>
        /// Replaced on every InitEffects call, so a list obtained earlier keeps its old contents
        /// and is not updated.
        /// </summary>
        static List<FilterDescription> _effects;

        public static FilterDescription NoEffect { get; set; }

        public static List<FilterDescription> Effects
        {
            get
            {
                // Rebuilding on each get means every read allocates new preset objects, and two
                // reads return different list instances.
                InitEffects();

                return _effects;
            }
        }

        /// <summary>
        /// Divides by 180 as a float: the B2 preset's -29 becomes about -0.161.
        /// </summary>
        static float FromPhotoshopHue(int sat)
        {
            return (float) sat/180;
        }

        /// <summary>
        /// Scales by one tenth, so 8 becomes 0.8.
        /// </summary>
        static float FromPhotoShopExposure(float exp)
        {
            return exp/10;
        }

        /// <summary>
        /// The call order fixes the list order: Retro presets take indexes 0–15 and Black &amp;
        /// White presets take 16–21.
        /// </summary>
        public static void InitEffects()
        {
            // A fresh list is created so that repeated calls do not append duplicate presets.
            _effects = new List<FilterDescription>();

            Retro();
            BlackWhite();
        }

        /// <summary>
        /// Builds the "Basic" group. It reuses the curves of Retro's A3, Good Times and Deep Ocean,
        /// but its Overexpose uses 0.8 instead of 0.3.
        /// </summary>
        static void Normal()
        {
            FilterDescription desc;

            // Steps are chained in Concat order after the source, so each later step works on the
            // result of the earlier one.
            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("vivid.acv")).CreateFilter("A3", "Basic");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("great.crv")).CreateFilter("Good Times", "Basic");
            _effects.Add(desc);

            // Three curve files are applied one after another.
            desc =
                new OriginalImageFilterSource().Concat(new CurvesFilterDescription("mark3-1.crv")).Concat(
                    new CurvesFilterDescription("mark3-2.crv")).Concat(new CurvesFilterDescription("mark3-3.crv")).
                    CreateFilter("Deep Ocean", "Basic");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new ExposureFilterDescription(0.8f)).CreateFilter("Overexpose", "Basic");
            _effects.Add(desc);
        }

        static void Retro()
        {
            FilterDescription desc;

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("vivid.acv")).CreateFilter("A3", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("great.crv")).CreateFilter("Good Times", "Retro");
            _effects.Add(desc);

            // 100d/255 ≈ 0.392, which NormalizeSaturationTo0_1 maps to (0.392 + 1) / 2 ≈ 0.696.
            desc =
                new OriginalImageFilterSource().Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(100d/255)))
                    .Concat(new CurvesFilterDescription("cross.crv")).CreateFilter("Noisy", "Retro");
            _effects.Add(desc);

            // Float division here gives the same value as the double form, about 0.696.
            desc = new OriginalImageFilterSource().Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(100 / 255f))).Concat(new CurvesFilterDescription("lomo.crv")).CreateFilter("Noisy Lomo", "Retro");
            _effects.Add(desc);

            // Saturation is placed between two curve passes, so it acts on the output of mark4-1.
            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("mark4-1.crv")).Concat(new SaturationFilterDescription(
                NormalizeSaturationTo0_1(100d/255))).Concat(new CurvesFilterDescription("mark4-2.crv")).CreateFilter("Washed Out", "Retro");
            _effects.Add(desc);

            // 200d/255 ≈ 0.784, which normalizes to about 0.892.
            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("mark5-1.crv")).Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(200d/255))).CreateFilter("Blurry Vintage", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("lomo-only-red-green.crv")).CreateFilter("Lomo", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("cross.crv")).CreateFilter("Cross", "Retro");
            _effects.Add(desc);

            // The hue becomes -29/180 ≈ -0.161, and the saturation -0.6 normalizes to 0.2.
            desc = new OriginalImageFilterSource().Concat(new HueFilterDescription(FromPhotoshopHue(-29))).Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(-0.6)))
                .Concat(new CurvesFilterDescription("retro.acv")).CreateFilter("B2", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new SepiaFilterDescription()).CreateFilter("Sepia", "Retro");
            _effects.Add(desc);

            desc =
                new OriginalImageFilterSource().Concat(new CurvesFilterDescription("mark3-1.crv")).Concat(
                    new CurvesFilterDescription("mark3-2.crv")).Concat(new CurvesFilterDescription("mark3-3.crv")).
                    CreateFilter("Deep Ocean", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new ExposureFilterDescription(0.3f)).CreateFilter("Overexpose", "Retro");
            _effects.Add(desc);

            // -0.5 normalizes to 0.25. The C2 preset's -0.3 gives 0.35, and the -0.25 of C3 and B1
            // gives 0.375.
            desc = new OriginalImageFilterSource().Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(-0.5))).Concat(new CurvesFilterDescription("yellow1.crv")).CreateFilter("C1", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(-0.3))).Concat(new CurvesFilterDescription("blue.crv")).CreateFilter("C2", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(-0.25))).Concat(new CurvesFilterDescription("purple1.crv")).CreateFilter("C3", "Retro");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new SaturationFilterDescription(NormalizeSaturationTo0_1(-0.25))).Concat(new CurvesFilterDescription("purple2.crv")).CreateFilter("B1", "Retro");
            _effects.Add(desc);
        }

        static void BlackWhite()
        {
            FilterDescription desc;

            // Only this preset sets GrayScale = true. BW4–BW8 use a default-constructed
            // GrayScaleFilterDescription after a curve.
            desc = new OriginalImageFilterSource().Concat(new GrayScaleFilterDescription() { GrayScale = true }).CreateFilter("Grayscale", "Black & White");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("grayscale1.acv")).Concat(new GrayScaleFilterDescription()).CreateFilter("BW4", "Black & White");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("grayscale2.acv")).Concat(new GrayScaleFilterDescription()).CreateFilter("BW5", "Black & White");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("grayscale3.acv")).Concat(new GrayScaleFilterDescription()).CreateFilter("BW6", "Black & White");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("grayscale4.acv")).Concat(new GrayScaleFilterDescription()).CreateFilter("BW7", "Black & White");
            _effects.Add(desc);

            desc = new OriginalImageFilterSource().Concat(new CurvesFilterDescription("grayscale5.acv")).Concat(new GrayScaleFilterDescription()).CreateFilter("BW8", "Black & White");
            _effects.Add(desc);
        }

        /// <summary>
        /// Linear map from [-1, 1] to [0, 1]: -1 gives 0, 0 gives 0.5, and 1 gives 1. Input is not
        /// clamped, so values outside [-1, 1] land outside [0, 1].
        /// </summary>
        private static float NormalizeSaturationTo0_1(double valueBetweenMinusOneAndOne)
        {
            // The cast applies to the sum, so the division by 2 is done in float.
            return (float)(valueBetweenMinusOneAndOne + 1) / 2;
        }
    }
}
