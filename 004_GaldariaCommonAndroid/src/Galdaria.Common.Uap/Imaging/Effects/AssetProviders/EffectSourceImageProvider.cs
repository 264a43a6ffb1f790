/*
 * Supplies Android asset streams and Skia image filters to the effect pipeline.
 * CurveStreamProvider opens curve files from the app's Effects/Curves asset folder.
 * EffectSourceImageProvider turns a filter source description into an SKImageFilter in one of
 * three ways. It can return the original image given at construction. It can decode a bundled
 * asset, using the path that matches the chosen size. It can build a solid-colour paint filter.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content.Res;
using SkiaSharp;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Media;
using Galdaria.Imaging.Effect;
using Galdaria.Imaging.Effect.Filter;
using Uri = System.Uri;

namespace Galdaria.Common.Uap.Imaging.Effects.AssetProviders
{
    public class CurveStreamProvider : ICurveStreamProvider
    {
        public Stream GetCurveStream(string fileName)
        {
            // The file name is appended to a fixed folder prefix, so "vivid.acv" opens
            // Effects/Curves/vivid.acv.
            var stream = Application.Context.GetAssetStream("Effects/Curves/" + fileName);

            return stream;
        }
    }

    public class EffectSourceImageProvider : IEffectSourceImageProvider
    {
        private readonly SKImageFilter _originalImage;
        private readonly SourceImageSize _sourceImageSize;
        public EffectSourceImageProvider(SKImageFilter originalImage, SourceImageSize sourceImageSize)
        {
            _originalImage = originalImage;
            _sourceImageSize = sourceImageSize;
        }

        public async Task<SKImageFilter> GetEffectImageSource(IFilterImage source)
        {
            if (source is OriginalImageFilterSource)
            {
                return _originalImage;
            }

            var asset = source as FromAssetFilterImageSource;
            if (asset != null)
            {
                // Only Thumbnail selects the thumbnail path; FullSize and any other value use the
                // full-size path.
                var imagePath = _sourceImageSize == SourceImageSize.Thumbnail
                    ? asset.Asset.ThumbnailPath
                    : asset.Asset.FullSizePath;

                // The asset stream is disposed at the end of this block, so decoding and filter
                // creation both finish inside it.
                using (SKStreamAsset stream = Application.Context.GetSkAssetStream(imagePath))
                {
					var image = SKImageFilter.CreateImage(SKImage.FromBitmap(Phototastic.Common.Android.Imaging.SkBitmapDecoder.DecodeSkBitmap(stream)));
					return image;
				}
			}

			var colorSource = source as ColorSourceFilterDescription;
            if (colorSource != null)
            {
                var paint = new SKPaint();
                // A null Color falls back to a default SKColor, whose components are all zero,
                // which is transparent black.
                paint.Color = colorSource.Color?.ToSkColor() ?? new SKColor();
                var result = SKImageFilter.CreatePaint(paint);
                return result;
            }

            // Any source that is not one of the three handled kinds throws.
            throw new NotSupportedException();
        }

        public enum SourceImageSize
        {
            FullSize,
            Thumbnail
        }
    }
}
