/*
 * Converts a chain of filter descriptions into nested SkiaSharp image filters. The public
 * GetSkImageFilter follows each consumer's Source back and builds the upstream filter first, then
 * passes it as input to the current one, so the deepest description is applied first. An
 * IFilterImage ends the chain with null, which Skia treats as the source image. The private
 * overload maps each description type to a color filter, a blur or a curve table, and GetCurve
 * loads curve files lazily through the injected provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.Android.Imaging;
using Galdaria.Common.Uap.Imaging.Effects.AssetProviders;
using Galdaria.Common.Uap.Imaging.Effects.Nodes;
using Galdaria.Imaging.Curves;
using Galdaria.Imaging.Effect;
using Galdaria.Imaging.Effect.Filter;
using SkiaSharp;

namespace Galdaria.Common.Uap.Imaging.Effects.Nodes
{
    public class FilterNodeFactory
    {
        private readonly ICurveStreamProvider _curveProvider;

        public FilterNodeFactory(ICurveStreamProvider curveProvider)
        {
            _curveProvider = curveProvider;
        }

        public async Task<SKImageFilter> GetSkImageFilter(IFilterImageSource filterDescription, EffectSourceImageProvider sourceProvider)
        {
            SKImageFilter input = null;

            // An image node adds no filter of its own, so the consumer above it receives null as
            // its input.
            if (filterDescription is IFilterImage)
                return null;

            var consumer = filterDescription as FilterImageConsumerBase;
            if (consumer?.Source != null)
            {
                input = await GetSkImageFilter(consumer.Source, sourceProvider);
            }

            return GetSkImageFilter(filterDescription, new List<SKImageFilter> { input });
        }

        private SKImageFilter GetSkImageFilter(IFilterImageSource filter, List<SKImageFilter> sources)
        {
            // Only the first source is used, and the public overload always passes a list with one
            // entry.
            var source = sources.First();

            // Exposure is expressed as high-contrast filtering with half the gain as contrast, so
            // a Gain of 1 gives 0.5.
            if (filter is ExposureFilterDescription exposureDescription)
                return SKImageFilter.CreateColorFilter(SKColorFilter.CreateHighContrast(false, SKHighContrastConfigInvertStyle.NoInvert, exposureDescription.Gain/2), source);

            if (filter is SepiaFilterDescription)
                return SKImageFilter.CreateColorFilter(SkColorMatrixHelper.GetSepiaMatrix(), source);

            if (filter is GaussianBlurFilterDescription guassianBlurDescription)
                return SKImageFilter.CreateBlur(guassianBlurDescription.KernelSize, guassianBlurDescription.KernelSize, source);

            // Hue is scaled by 180 before the matrix is built, so a Hue of 0.5 passes 90.
            if (filter is HueFilterDescription hueDescription)
                return SKImageFilter.CreateColorFilter(SkColorMatrixHelper.GetHueMatrix(hueDescription.Hue*180), source);

            if (filter is CurvesFilterDescription curvesDescription)
                return GetCurve(curvesDescription, source);

            if (filter is BrightnessFilterDescription brightnessDescription)
                return SKImageFilter.CreateColorFilter(SkColorMatrixHelper.GetBrightnessMatrix(brightnessDescription.Brightness), source);

            if (filter is ContrastFilterDescription contrastDescription)
                return SKImageFilter.CreateColorFilter(SKColorFilter.CreateHighContrast(false, SKHighContrastConfigInvertStyle.NoInvert, contrastDescription.Contrast), source);

            if (filter is GrayScaleFilterDescription)
                return SKImageFilter.CreateColorFilter(SKColorFilter.CreateHighContrast(true, SKHighContrastConfigInvertStyle.NoInvert, 0), source);

            if (filter is SaturationFilterDescription saturationDescription)
                return SKImageFilter.CreateColorFilter(SkColorMatrixHelper.GetSaturationMatrix(saturationDescription.Saturation/2f), source);

            // Any other type, including a null filter, ends here and throws.
            throw new NotImplementedException(filter?.GetType()?.Name + " filter is not implemented.");
        }

        public SKImageFilter GetCurve(CurvesFilterDescription filter, SKImageFilter input)
        {
            // The parsed curve is stored on the description, so the stream is opened only on the
            // first call for that description.
            if (filter.Curve == null)
                using (Stream curveStream = _curveProvider.GetCurveStream(filter.CurveFileName))
                {
                    Curve curveData;
                    // The extension test ignores case. A name ending in neither CRV nor ACV
                    // throws, and the using block still disposes the stream.
                    if (filter.CurveFileName.ToUpperInvariant().EndsWith("CRV"))
                        curveData = CrvFileReader.ReadCrvFile(curveStream);
                    else if (filter.CurveFileName.ToUpperInvariant().EndsWith("ACV"))
                        curveData = AcvFileReader.ReadControlPoints(curveStream);
                    else
                        throw new ArgumentOutOfRangeException();
                    filter.Curve = curveData;
                }

            // A null alpha table leaves alpha unchanged, while the three lookup tables remap red,
            // green and blue.
            return SKImageFilter.CreateColorFilter(SKColorFilter.CreateTable(null, filter.Curve.RLut, filter.Curve.GLut, filter.Curve.BLut), input);
        }
    }
}
