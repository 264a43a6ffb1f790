/*
 * Collage image handler: Init binds it to a CollageController and yields a bitmap, and
 * SetFullSizeEffectResult accepts a finished bitmap.
 */
using System.Threading.Tasks;
using PhototasticAndroid.Screens.CollageCreation;
using SkiaSharp;

namespace Phototastic.Common.Android.Imaging
{
    public interface IEffectSelectorViewModelImageHandler
    {
        Task<SKBitmap> Init(CollageController collageController);
        Task SetFullSizeEffectResult(SKBitmap bmp);
    }
}
