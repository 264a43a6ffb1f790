/*
 * Tile image-brush contract: set and assign a brush provider, refresh the fill, and place the
 * texture. Dispose is declared directly rather than through IDisposable.
 */
using System.Threading.Tasks;
using Galdaria.Common.Portable.Brushes.Image;

namespace Phototastic.Common.Controls
{
    public interface ITileBrush
    {
        Task SetImageBrushProvider(IImageBrushProvider brush, bool frameOrImageSizeChanged);
        void AssignBrushToControl();

        Task UpdateFill();
        
        void AnimateTextureToBounds();
        void FitAndCenterTexture();
        
        void HandleFrameOrImageSizeChange();

        void Dispose();

    }
}
