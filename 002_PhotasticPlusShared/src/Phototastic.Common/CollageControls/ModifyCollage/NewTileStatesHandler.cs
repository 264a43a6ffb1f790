/*
 * Turns tile-level differences between the collage's current state and a new state into shape
 * changes. TileStateMatcher pairs new tile states with old ones; paired tiles are updated in place
 * or rebuilt, unpaired old tiles are removed and unpaired new ones are added. Size factors and
 * ordering are then recalculated, each tile animates to its state and refits its image. Finally,
 * images the matcher left over are placed as free photos by FreePhotosAdder.
 */
using System.Threading.Tasks;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Brushes;

namespace Phototastic.Common.CollageControls.ModifyCollage
{
    public class NewTileStatesHandler
    {
        private readonly CollageShape _collage;
        private readonly CollageState _newCollageState;
        private bool IsDesign => _newCollageState.IsDesignCollage;

        public NewTileStatesHandler(CollageShape collage, CollageState newCollageState)
        {
            _collage = collage;
            this._newCollageState = newCollageState;
        }

        /// <summary>
        /// Any exception is logged and swallowed, so a failure partway through leaves every change
        /// made up to that point in place.
        /// </summary>
        public async Task ApplyNewState(bool isResize, int animationTimeInMillis, float scale)
        {
            try
            {
                TileStateMatcher matcher = new TileStateMatcher();
                matcher.MatchStates(_collage.State, _newCollageState, isResize);

                // These common values are read before any tile changes and are used to style newly
                // added tiles in non-design collages.
                float commonRoundnessRatio = _collage.CommonCornerRoundnessRatio;
                IBrushProvider commonStrokeBrush = _collage.CommonTileStrokeColor;
                float commonStrokeWidthRatio = _collage.CommonTileStrokeWidthRatio;

                foreach (var tileState in matcher.MatchedNewToOldStates)
                {
                    var oldState = tileState.Value;
                    var newState = tileState.Key;
                    // Outside a resize, a design collage whose frame brush changes type gets a
                    // fresh shape instead of an in-place update; two null brushes count as the
                    // same type.
                    if (!isResize && _newCollageState.IsDesignCollage &&
                        newState.Outline.ImageFrame.Brush?.GetType() != oldState.Outline.ImageFrame.Brush?.GetType())
                    {
                        _collage.RemoveShapeWithState(oldState);
                        await _collage.AddShape(newState);
                    }
                    else
                    {
                        TileShape photo = (TileShape) _collage.ShapeRegister.GetShapeByState(oldState);
                        photo.SetNewState(newState, this.IsDesign, scale);
                    }
                }
                
                foreach (TileState tileState in matcher.OldStatesToDelete)
                {
                    _collage.RemoveShapeWithState(tileState);
                }

                foreach (TileState tileState in matcher.NewStatesToAdd)
                {
                    if (!IsDesign)
                    {
                        tileState.Outline.StrokeBrush = commonStrokeBrush;
                        tileState.Outline.RadiusRatio = commonRoundnessRatio;
                        tileState.Outline.StrokeWidthRatio = commonStrokeWidthRatio;
                    }
                    await _collage.AddShape(tileState);
                }

                // Runs after all removals and additions so the factors and ordering cover the
                // final set of tiles.
                _collage.State.RecalcSizeFactors();
                _collage.UpdateShapeOrderings();

                foreach (TileState photoState in _collage.State.TileStates)
                {
                    TileShape shape = (TileShape)_collage.ShapeRegister.GetShapeByState(photoState);
                    await shape.ApplyNewState(animationTimeInMillis, this.IsDesign);
                    // Fitting goes through the dispatcher and runs after the tile's new state has
                    // been applied.
                    CommonAppEnvironment.Current.Dispatcher.Invoke(()=>shape.FitAndCenterImage());
                }

                FreePhotosAdder adder = new FreePhotosAdder(_collage);
                // On a resize the matcher fills no OverlayBrushes, so nothing is added here.
                await adder.AddNewFreePhotos(matcher.OverlayBrushes);

            }
            catch (System.Exception e)
            {
                CommonAppEnvironment.Current.Analytics.LogHandledException(e, nameof(ApplyNewState));
            }
        }
    }
}
