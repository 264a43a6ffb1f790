using System.Threading.Tasks;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Screens.CollageCreation;
using SkiaSharp;

namespace Phototastic.Common.Android.Imaging
{
    /// <summary>
    /// Image source and sink of the tile filter and rotate/flip controls: they preview on the selected tile's bitmap,
    /// and the result they hand back is stored as a new image file that the tile's brush then points to.
    /// </summary>
    public class TileEffectSelectorViewModelImageHandler : IEffectSelectorViewModelImageHandler
    {
        private TileControl _tileControl;

        /// <summary>
        /// null when no tile is captured. The tile's brush must be a TileBrush.
        /// </summary>
        private TileBrush TileBrush => (TileBrush)_tileControl?.TileBrush;

        public Task<SKBitmap> Init(CollageController collageController)
        {
            // The tile is captured here, so Init must run before SetFullSizeEffectResult. Later
            // changes to the selection do not move the target.
            _tileControl = (TileControl)collageController?.SelectedTileWithImageBrush?.Control;
            return Task.FromResult(TileBrush?.Bitmap);
        }

        public async Task SetFullSizeEffectResult(SKBitmap bmp)
        {
            // Nothing is stored without a result or a captured tile.
            if (bmp == null || TileBrush == null)
                return;

            await TileBrush.SaveBitmapAsNew(bmp);
        }
    }
}
