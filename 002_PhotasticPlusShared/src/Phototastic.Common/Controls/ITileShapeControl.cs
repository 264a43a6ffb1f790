/*
 * Shape layer of a tile: corner roundness, shape, fill, a gray background toggle and the photo
 * viewport's aspect ratio.
 */
using System.Threading.Tasks;

namespace Phototastic.Common.Controls
{
    public interface ITileShapeControl : IStrokedControl, ISizedControl, IControl
    {
        void UpdateCornerRoundness();
        Task UpdateShape();
        Task UpdateFill();

        void ShowGrayBackground(bool show);

        float PhotoViewportAspect { get; }
    }

}
