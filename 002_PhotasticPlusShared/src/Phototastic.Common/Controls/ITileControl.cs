/*
 * Tile control that combines the general update contracts with tile-specific hooks for brush,
 * shape, corners, overlay, swap adorner and frame brush.
 */
using System.Threading.Tasks;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Galdaria.Common.Portable.Brushes.Color;

namespace Phototastic.Common.Controls
{
    public interface ITileControl : IStrokedControl, IPositionedControl, ISizedControl, IRotateableControl, IControl, IHasShadow,
        ITileControlProvider, ITranslucentControl, IHasEffectsControl, ISelectableControl
    {
        ITileBrush TileBrush { get; }
        ITileShapeControl ShapeControl { get; }

        /// <summary>
        /// These three mirror ITileShapeControl members; the separate shape control is reached
        /// through ShapeControl.
        /// </summary>
        void UpdateCornerRoundness();
        Task UpdateShape();
        Task UpdateFill();

        Task UpdateOverlay();

        void SetSwapAdornerShowState(float b);
        void SetFrameBrushModel(SerializableBrushWithEffect imageFrame);
    }
}
