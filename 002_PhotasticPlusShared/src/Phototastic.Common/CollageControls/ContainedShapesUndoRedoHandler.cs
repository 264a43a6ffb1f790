/*
 * Makes the collage's tiles and overlays match a stored collage state, pairing shapes with states
 * by Id. ApplyState first removes every contained shape whose Id is in no state. It then walks the
 * states and either updates the matching shape in place through ApplyToShape or, when no shape
 * matches or the kinds differ, puts a newly built shape in its place. Shape orderings are updated
 * only once at the end, after every shape is in place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Brushes.Image;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;

namespace Phototastic.Common.CollageControls
{
    /// <summary>
    /// Brings the tiles and overlays of a collage to those of an undo/redo state: shapes whose state is there
    /// take its values, shapes that are not there go, and states without a shape get a new one.
    /// </summary>
    public class ContainedShapesUndoRedoHandler
    {
        private readonly CollageShape _collage;
        private readonly CollageState _state;

        /// <summary>
        /// Only the reference to the state is kept, so ApplyState reads its tile and overlay lists
        /// as they are when it runs.
        /// </summary>
        public ContainedShapesUndoRedoHandler(CollageShape collage, CollageState state)
        {
            _collage = collage;
            _state = state;
        }

        public async Task ApplyState()
        {
            // Tile states come before overlay states, so missing tiles are added before missing
            // overlays.
            var targetStates = _state.TileStates.Cast<IContainedShapeState>().Concat(_state.OverlayStates).ToList();
            // Ids missing from this set mark the shapes that must go.
            var targetIds = new HashSet<string>(targetStates.Select(s => s.Id));

            // The matching shapes are collected into a list before any removal, so removing
            // children never touches the sequence being walked.
            foreach (var shape in _collage.ShapeRegister.ContainedShapes.Where(s => !targetIds.Contains(s.ShapeState.Id)).ToList())
            {
                _collage.RemoveChild(shape);
            }

            foreach (var state in targetStates)
            {
                // The shape is looked up again for each state, since earlier steps may have
                // removed or added shapes; if two shapes share an Id, the first one wins.
                var shape = _collage.ShapeRegister.ContainedShapes.FirstOrDefault(s => s.ShapeState.Id == state.Id);
                // ApplyToShape runs only when a shape exists; a false result means the shape is of
                // the wrong kind for this state.
                if (shape == null || !await ApplyToShape(shape, state))
                {
                    // For example, a StickerShape holding the Id of what is now a TileState is
                    // dropped and rebuilt from the tile state.
                    if (shape != null) _collage.RemoveChild(shape);
                    await _collage.AddShape(state);
                }
            }

            // Runs once, after all z indices have been taken from the states.
            _collage.UpdateShapeOrderings();
        }

        /// <summary>
        /// Returns true only for the four pairs below, where shape and state are of the same kind;
        /// any other pair returns false, and the caller rebuilds the shape.
        /// </summary>
        private static async Task<bool> ApplyToShape(IContainedShapeWithState shape, IContainedShapeState state)
        {
            switch (shape)
            {
                // The old photo is read before ApplyUndoRedoState, which can change the tile's
                // state.
                case TileShape tile when state is TileState tileState:
                    // the state keeps no pan/zoom of the picture: a tile whose photo changes shows the new one fitted, as a new photo is
                    var photoChanged = Photo(tile.State) != Photo(tileState);
                    await tile.ApplyUndoRedoState(tileState);
                    if (photoChanged)
                        tile.FitAndCenterImage();
                    return true;
                case StickerShape sticker when state is StickerState stickerState:
                    await sticker.ApplyUndoRedoState(stickerState);
                    return true;
                case TextShape text when state is TextState textState:
                    await text.ApplyUndoRedoState(textState);
                    return true;
                case FrameShape frame when state is FrameOverlayState frameState:
                    await frame.ApplyUndoRedoState(frameState);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Both parts are null when the brush does not come from a folder key, so two such tiles
        /// compare as the same photo; the tuple's != compares the strings by value.
        /// </summary>
        private static (string, string) Photo(TileState state)
        {
            var photo = state.SwitchableImageBrush?.CurrentBrushProvider as SerializableImageBrushFromFolderKey;
            return (photo?.FolderKey, photo?.RelativePath);
        }
    }
}
