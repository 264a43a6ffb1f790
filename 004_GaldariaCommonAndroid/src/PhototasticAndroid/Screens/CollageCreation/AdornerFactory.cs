/*
 * Picks the adorner for a selected shape from its shape type. Tile adorners get the controller's
 * collage shape, and sticker and text adorners get the controller itself.
 */
using System;
using Phototastic.Common.CollageControls.Adorners;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic10.Common.Controls.Manipulation;
using Phototastic.Common.Extensions;
using PhototasticAndroid.Controls.Shapes.Adorners;

namespace PhototasticAndroid.Screens.CollageCreation
{
    public class AdornerFactory : IAdornerFactory
    {
        private readonly CollageController _collageController;

        public AdornerFactory(CollageController collageController)
        {
            _collageController = collageController;
        }

        public IAdorner GetAdornerForShape(Phototastic.Common.CollageControls.IShape shape)
        {
            switch (shape.GetShapeType())
            {
                case Phototastic.Common.CollageModel.ShapeType.Tile:
                    // The shape is cast with as, so a shape whose reported type does not match its
                    // class reaches the adorner as null.
                    return new TileAdorner(shape as TileShape, _collageController.CollageShape);
                case Phototastic.Common.CollageModel.ShapeType.Sticker:
                    return new StickerAdorner(shape as StickerShape, _collageController);
                case Phototastic.Common.CollageModel.ShapeType.Text:
                    return new TextAdorner(shape as TextShape, _collageController);
                case Phototastic.Common.CollageModel.ShapeType.Frame:
                // Frames, the collage and undefined shapes get no adorner, so callers must handle
                // null.
                case Phototastic.Common.CollageModel.ShapeType.Collage:
                case Phototastic.Common.CollageModel.ShapeType.Undefined:
                    return null;
                default:
                    // Any other shape type value throws instead of returning null.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
