/*
 * Keeps one manipulation handler per registered shape and looks it up by shape reference. Tiles
 * get a tile handler. Overlays, plain shapes and text overlays get an overlay handler. Other shape
 * types are registered without one. Every lookup returns null while the controller's
 * confirm-go-back dialog is visible, which blocks new manipulations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Extensions;
using PhototasticAndroid.Screens.CollageCreation;
using Galdaria.Common.Portable.Geometry;


namespace PhototasticAndroid.Controls.CollageControls.Manipulation {
    public class ManipulationHandlerRegistry : IShapeRegister {
        private readonly CollageController _collageController;
        private readonly List<IManipulationHandler> _registeredManipulationHandlers = new List<IManipulationHandler>();
        
        public ManipulationHandlerRegistry(CollageController collageController) {
            _collageController = collageController;
        }

        /// <summary>
        /// Shapes are matched by reference, and the first match wins if a shape was added twice.
        /// </summary>
        public IManipulationHandler GetManipulationHandler(IShape shape) {
            return _collageController.IsConfirmGoBackDialogVisible ? 
                null : 
                _registeredManipulationHandlers.FirstOrDefault(h => h.ManipulatedShape == shape);
        }

        /// <summary>
        /// Adding the same shape again adds a second handler rather than replacing the first.
        /// </summary>
        public void AddShape(IShape shape) {
            switch (shape.GetShapeType()) {
                case ShapeType.Tile:
                    var tileManipHandler = new DefaultTileManipulationHandler(shape as TileShape);
                    _registeredManipulationHandlers.Add(tileManipHandler);
                    break;
                case ShapeType.Overlay:
                case ShapeType.Shape:                   
                case ShapeType.TextOverlay:
                    var overlayManipHandler = new OverlayControlManipulationHandler(shape as IContainedShapeWithState);
                    _registeredManipulationHandlers.Add(overlayManipHandler);
                    break;
                case ShapeType.Svg:
                    break;
                case ShapeType.Image:
                case ShapeType.Collage:
                case ShapeType.Adorner:
                case ShapeType.Undefined:
                    break;
                default:
                    // An enum value not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        public void RemoveShape(IShape shape) {
            // Only the first matching handler is removed. If none matches, null is passed to
            // Remove, which finds nothing and leaves the list unchanged.
            _registeredManipulationHandlers.Remove(_registeredManipulationHandlers.FirstOrDefault(h => h.ManipulatedShape == shape));
        }
    }
}
