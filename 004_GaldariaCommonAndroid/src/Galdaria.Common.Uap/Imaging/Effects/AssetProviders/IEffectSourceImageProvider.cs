/*
 * Asynchronously turns an IFilterImage source into a SkiaSharp image filter for use by an effect.
 */
using System.Threading.Tasks;
using SkiaSharp;
using Galdaria.Imaging.Effect;

namespace Galdaria.Common.Uap.Imaging.Effects.AssetProviders
{
    public interface IEffectSourceImageProvider
    {
        Task<SKImageFilter> GetEffectImageSource(IFilterImage source);
    }
}
