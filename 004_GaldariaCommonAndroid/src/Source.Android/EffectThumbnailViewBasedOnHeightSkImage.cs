/*
 * Turns a bitmap and a FilterDescription into a Skia image filter. At construction, the bitmap is
 * wrapped once as an image-source filter. CreateFilter builds the effect graph for the
 * description's OutputFilter through FilterNodeFactory, using that source at full size, and keeps
 * the result. Dispose releases the kept filter and the source filter.
 */
using System;
using System.Threading.Tasks;
using SkiaSharp;
using Galdaria.Common.Uap.Imaging.Effects.AssetProviders;
using Galdaria.Common.Uap.Imaging.Effects.Nodes;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Imaging.Effect.Filter;

namespace SkiaEffectsTest
{
    public class SkImageFilterHelper : IDisposable
    {
        private readonly FilterDescription _filter;
        private readonly SKImageFilter _sourceImageFilter;
        private SKImageFilter? _skFilter;

        public SkImageFilterHelper(SKBitmap source, FilterDescription filter)
        {
            _filter = filter;
            _sourceImageFilter = SKImageFilter.CreateImage(SKImage.FromBitmap(source));
        }

        public async Task<SKImageFilter?> CreateFilter()
        {
            // After disposal, the method returns null instead of building a graph over a released
            // source.
            if (_isDisposedHelper.IsDisposed)
            {
                return null;
            }

            _skFilter = await new FilterNodeFactory(new CurveStreamProvider())
                .GetSkImageFilter(_filter.OutputFilter, new EffectSourceImageProvider(_sourceImageFilter, EffectSourceImageProvider.SourceImageSize.FullSize));

            // The returned filter is the one held in _skFilter, so Dispose on this helper also
            // releases it.
            return _skFilter;
        }

        private readonly IsDisposedHelper _isDisposedHelper = new IsDisposedHelper();
        public void Dispose()
        {
            // When the helper reports an earlier disposal, nothing is released a second time.
            if (_isDisposedHelper.CheckIsDisposedAndSet())
            {
                return;
            }

            _skFilter?.Dispose();
            _sourceImageFilter?.Dispose();
        }
    }
}
