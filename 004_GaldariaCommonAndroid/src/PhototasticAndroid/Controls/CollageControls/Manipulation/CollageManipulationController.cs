/*
 * Receives gestures from the collage's zoom container and routes them to per-shape manipulation
 * handlers. A manipulation start resolves the touched view to a shape and picks its handler from a
 * registry, falling back to the selected shape's handler. Deltas and completion then go to that
 * same handler until completion clears it. While a predefined tile with an image is dragged with
 * one finger, swap buttons show on the other predefined tiles. On completion, if a tile flagged
 * itself for swapping, the two tiles exchange brushes instead of the handler finishing normally.
 * Senders that are handlers themselves bypass all of this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Extensions;
using Phototastic.Common.Environment;
using PCLStorage;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Screens.CollageCreation;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;

namespace PhototasticAndroid.Controls.CollageControls.Manipulation {
    public class CollageManipulationController : INotLoggable, IManipulationEventReceiver, IShapeRegister {
        /// <summary>
        /// Created with this object as the event receiver, so all tap and manipulation callbacks
        /// from the container arrive here; Dispose releases it.
        /// </summary>
        private ViewGroupTouchDispatcher _touchDispatcher;
        private readonly ManipulationHandlerRegistry _manipulationHandlerRegistry;
        /// <summary>
        /// Chosen when a manipulation starts, reused for every delta and cleared when it completes;
        /// it is null between gestures.
        /// </summary>
        private IManipulationHandler _currentHandler;
        private readonly CollageController _collageController;
        public IShape ManipulatedShape { get; private set; }

        public TileShape ManipulatedTile {
            get { return ManipulatedShape as TileShape; }
        }

        private IEnumerable<TileShape> Tiles {
            get { return _collageController.Tiles; }
        }

        private IEnumerable<TileControl> TileControls {
            get { return _collageController.Tiles.Select(t => t.Control).Cast<TileControl>(); }
        }
        
        public CollageManipulationController(CollageController collageController, ZoomLayout collageContainer) {
            _collageController = collageController;
            _touchDispatcher = new ViewGroupTouchDispatcher(collageContainer, this);
            _manipulationHandlerRegistry = new ManipulationHandlerRegistry(collageController);
        }

        public void Tap(object sender, TapEventArgs e) {
            this.LogInfo("Tap Coordinate" + e.TapCoordinateInParentContainer);
            _collageController.HandleTap(sender as View, e);
        }

        public void DoubleTap(object sender, TapEventArgs e) {
            _collageController.HandleDoubleTap(sender as View, e);
        }
        
        public void Swipe(object sender, SwipeEventArgs e) {
        }

        public void AddShape(IShape shape) {
            _manipulationHandlerRegistry.AddShape(shape);
        }

        public void RemoveShape(IShape shape) {
            _manipulationHandlerRegistry.RemoveShape(shape);
        }

        /// <summary>
        /// A sender that is itself a handler receives the event directly and leaves
        /// ManipulatedShape and _currentHandler untouched.
        /// </summary>
        public void ManipulationStarted(object sender, ManipulationStartedEventArgs e) {
            var manipulationContainer = sender as View;
            var manipulatableControl = sender as IManipulationHandler;
            if (manipulatableControl != null) {
                manipulatableControl.Control_ManipulationStarted(sender, e);  
                return;
            }

            
            UpdateManipulatedShape(manipulationContainer);
            _currentHandler = _manipulationHandlerRegistry.GetManipulationHandler(ManipulatedShape);
            // If no handler is found for the touched shape, a gesture on the background can still
            // move the selected shape.
            if (_currentHandler == null && _collageController.SelectedShape != null)
                _currentHandler = _manipulationHandlerRegistry.GetManipulationHandler(_collageController.SelectedShape);
            this.LogInfo($"ManipulationStarted {_currentHandler?.GetType()}");
            _currentHandler?.Control_ManipulationStarted(sender, e);
        }

        public void ManipulationDelta(object sender, ManipulationDeltaEventArgs e) {
            this.LogInfo($"ManipulationDelta {_currentHandler?.GetType()}");
            var manipulatableControl = sender as IManipulationHandler;
            if (manipulatableControl != null) {
                manipulatableControl.Control_ManipulationDelta(sender, e);
                return;
            }

            _currentHandler?.Control_ManipulationDelta(sender, e);
            HandleSwapButtonShowing(e);
        }

        /// <summary>
        /// The swap is awaited before state is cleared. When a swap happens, the handler's own
        /// completion is skipped, so the swap's checkpoint stands in for the handler's.
        /// </summary>
        public async void ManipulationCompleted(object sender, ManipulationCompletedEventArgs e) {
            this.LogInfo($"ManipulationCompleted {_currentHandler?.GetType()}");

            var mcc = sender as IManipulationHandler;
            if (mcc != null) {
                mcc.Control_ManipulationCompleted(sender, e);
                return;
            }

            if (!await SwapIfNecessary()) {
                _currentHandler?.Control_ManipulationCompleted(sender, e);
            }
            _currentHandler = null;
            ManipulatedShape = null;
        }

        /// <summary>
        /// Uses the first tile whose control reports ShouldSwap, and only when a tile is being
        /// manipulated. The dragged tile's brush goes to the other tile and the other tile's brush
        /// comes back. Swap buttons on all tiles are hidden whether or not a swap happened.
        /// </summary>
        private async Task<bool> SwapIfNecessary() {
            var swapped = false;
            var otherTile = Tiles.FirstOrDefault(t => ((TileControl)t.Control).ShouldSwap);
            if (otherTile != null && ManipulatedShape is TileShape tile) {
                var brush = tile.TileBrush;
                var otherBrush = otherTile.TileBrush;
                // Decode sizes are set before the brushes move, so each image is decoded at the
                // size suited to its new tile.
                await AdjustDecodePixelSizesForBrushes(brush, otherBrush, otherTile, tile);

                await otherTile.SetNewBrush(brush, false);
                await tile.SetNewBrush(otherBrush, false);                

                _collageController.DeselectAll();

                CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint(
                    $"{nameof(SwapIfNecessary)}");

                swapped = true;
            }
            HideSwapButtonsFor(TileControls);
            return swapped;
        }

        /// <summary>
        /// Pairs each brush with the tile it is moving to: index 0 sends brush to otherTile and
        /// index 1 sends otherBrush to tile. Only switchable image brushes are changed, with width
        /// and height both set to one maximum. Exceptions are logged and swallowed, so the swap
        /// still goes on with the old sizes.
        /// </summary>
        private static async Task AdjustDecodePixelSizesForBrushes(IBrushProvider brush, IBrushProvider otherBrush, TileShape otherTile, TileShape tile) {
            try {
                var brushes = new[] {brush, otherBrush};
                var tiles = new[] {otherTile, tile};
                for (var brushIndex = 0; brushIndex < 2; brushIndex++) {
                    var curBrush = brushes[brushIndex];
                    var curTile = tiles[brushIndex];

                    if (curBrush is SerializableSwitchableImageBrush switchBrush) {
                        var file = await switchBrush.GetImageFile();
                        var maxSize = await curTile.GetDecodePixelSizeForImageFile(file);
                        switchBrush.DecodePixelWidth = switchBrush.DecodePixelHeight = maxSize;
                    }
                }
            }
            catch (Exception ex) {
                ex.BreakAndLog(nameof(AdjustDecodePixelSizesForBrushes));
            }
        }

        /// <summary>
        /// All swap buttons are hidden when the dragged tile is not predefined, no move is in
        /// progress, or two fingers are down. With no tile manipulated, the first test is false,
        /// since null is not equal to false.
        /// </summary>
        private void HandleSwapButtonShowing(ManipulationDeltaEventArgs e) {
            var manipulatedTile = ManipulatedShape as TileShape;
            if (manipulatedTile?.IsPredefined == false || !e.MoveInProgress || e.TwoFingersWereUsed) {
                HideSwapButtonsFor(TileControls);
                return;
            }

            IEnumerable<TileShape> tilesInBounds;

            // With no image to move, no tile is a swap target.
            if (!(manipulatedTile?.HasImage ?? false))
                tilesInBounds = new TileShape[] { }.ToList();
            else {
                tilesInBounds =
                    Tiles.Where(t => t != manipulatedTile && t.IsPredefined);
            }

            if (tilesInBounds.Any()) {
                var borderSize = _collageController.CollageShape.HorizontalCollageBorder;
                //subtract border offset
                var coord = new PointF(e.CoordinateInParent.X - borderSize, e.CoordinateInParent.Y - borderSize);

                tilesInBounds.ForEach(t =>
                        ((TileControl)t.Control).SwapButton.UpdateVisibility(new PointF(coord.X - t.State.ShapeBounds.X, coord.Y - t.State.ShapeBounds.Y), _collageController.CollageShape.State.TileSizeFactor));
            }

            // Every tile that is not a candidate loses its swap button, including the dragged tile
            // itself.
            HideSwapButtonsFor(Tiles.Except(tilesInBounds).Select(t => t.Control).OfType<TileControl>());
        }

        private static void HideSwapButtonsFor(IEnumerable<TileControl> tilesWithoutSwapButton) {
            tilesWithoutSwapButton.ForEach(t => t.SwapButton.Hide());
        }

        /// <summary>
        /// A null view yields no shape; otherwise the controller maps the view back to its shape.
        /// </summary>
        private void UpdateManipulatedShape(View manipulatedElement) {
            ManipulatedShape = manipulatedElement == null ? null : _collageController.GetShapeForControl(manipulatedElement);
            this.LogInfo($"ManipulatedShape {ManipulatedShape?.GetType()}");
        }

        /// <summary>
        /// A second call finds the dispatcher null and does nothing.
        /// </summary>
        public void Dispose() {
            _touchDispatcher?.Dispose();
            _touchDispatcher = null;
        }

    }
}
