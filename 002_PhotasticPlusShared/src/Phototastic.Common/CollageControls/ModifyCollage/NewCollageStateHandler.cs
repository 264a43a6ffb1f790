/*
 * Applies a new collage state onto an existing CollageShape. It copies the size settings, updates
 * overlays and hands tile changes to NewTileStatesHandler. For design collages it also clears the
 * frame brush first and re-applies the frame and background afterwards. ApplyNewState stores the
 * collage shape that all private helpers use, so those helpers only work after it has run.
 */
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;

namespace Phototastic.Common.CollageControls.ModifyCollage
{
    public class NewCollageStateHandler
    {
        private CollageShape _collageShape;

        private CollageState CurrentState => _collageShape.State;

        private ShapeRegister ShapeRegister => _collageShape.ShapeRegister;


        /// <summary>
        /// Order matters here: size values are written to the current state before tiles are
        /// matched, and a design collage's frame brush is cleared first and set again only after
        /// the tiles are rebuilt. On every path the control ends with size 400 and stroke width 0.
        /// </summary>
        public async Task ApplyNewState(CollageShape collageShape, CollageState newState, int animationTimeInMillis, bool isResize)
        {
            this._collageShape = collageShape;
            if (newState.IsDesignCollage)
            {
                await _collageShape.SetCollageImageFrameOrStrokeBrush(null);
            }

            // Always 1 here; it is passed on to every matched tile's SetNewState.
            float scale = 1;

            CurrentState.Width = newState.Width;
            CurrentState.Height = newState.Height;
            CurrentState.IsCustomResolution = newState.IsCustomResolution;

            // A full change replaces the predefined overlays. A resize keeps the existing overlays
            // and only moves and rescales those whose Id appears in the new state, leaving the
            // others as they are.
            if (!isResize)
            {
                DeletePredefinedOverlays();
                await AddNewOverlays(newState);
            }
            else
            {
                foreach (IContainedShapeWithState o in collageShape.ShapeRegister.OverlayShapes)
                {
                    OverlayState newOverlayState = newState.OverlayStates.FirstOrDefault(s => s.Id == o.ShapeState.Id);
                    if (newOverlayState != null)
                    {
                        o.X = newOverlayState.X;
                        o.Y = newOverlayState.Y;
                        o.Scale = newOverlayState.Scale;
                    }
                }
            }

            NewTileStatesHandler newTileStatesHandler = new NewTileStatesHandler(_collageShape, newState);
            await newTileStatesHandler.ApplyNewState(isResize, animationTimeInMillis, scale);

            if (newState.IsDesignCollage)
            {
                await ApplyFrame(newState);
                await _collageShape.SetCollageBackgroundBrush(newState.BackgroundBrush, AssetOrigin.Predefined);
            }

            ((ISizedControl)_collageShape.CollageControl).UpdateSize(400);
            ((IStrokedControl)_collageShape.CollageControl).UpdateStrokeWidth(0);
        }

        private async Task ApplyFrame(CollageState newState)
        {
            // The stroke brush is set only when the new state has one, while SetNewFrame runs in
            // every case.
            if (newState.StrokeBrush != null)
            {
                await _collageShape.SetCollageImageFrameOrStrokeBrush(newState.StrokeBrush);
            }

            await _collageShape.SetNewFrame(newState.CollageFrameState);
        }

        private void DeletePredefinedOverlays()
        {
            // Copied to a list first so the removals run over a fixed snapshot rather than over
            // the live query on OverlayShapes.
            var oldPredefinedOverlays = ShapeRegister.OverlayShapes.Where(o => o.IsPredefined).ToList();
            foreach (var oldOverlay in oldPredefinedOverlays)
                _collageShape.RemoveChild((IContainedShapeWithState) oldOverlay);
        }

        private async Task AddNewOverlays(CollageState newState)
        {
            // Every overlay in the new state is added in list order, not just the predefined ones.
            foreach (var overlay in newState.OverlayStates) await _collageShape.AddShape(overlay);
        }

        private async Task ClearTileImageFrames()
        {
            foreach (var tileShape in ShapeRegister.TileShapes.Where(t => t.HasImageFrame))
            {
                await tileShape.SetFrameAndShape(null, null);
            }
        }
    }
}
