/*
 * Creates the Android control for a collage shape by checking its runtime type. Only the collage
 * control receives the ZoomLayout given to the factory.
 */
using System;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Controls;
using PhototasticAndroid.Controls.CollageControls.Background;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Controls.Shapes;
using CollageShape = Phototastic.Common.CollageControls.CollageShape;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Controls.ZoomControl;

namespace PhototasticAndroid.Screens.CollageCreation
{
    public class CollageControlFactory : ICollageControlFactory
    {
        /// <summary>
        /// This zoom container is passed to every CollageControl this factory creates.
        /// </summary>
        private readonly ZoomLayout _zoomLayout;

        public CollageControlFactory(ZoomLayout zoomLayout)
        {
            _zoomLayout = zoomLayout;
        }

        public IControlProvider GetShapeControl(IShape shape)
        {
            // The checks run in order, and the first matching type wins.
            if (shape is CollageShape)
                return new CollageControl((CollageShape) shape, _zoomLayout);

            if (shape is TileShape)
                return new TileControl((TileShape) shape);

            if (shape is TextShape)
                return new TextControl((TextShape)shape);

            if (shape is StickerShape)
                return new StickerControl((StickerShape) shape);

            if (shape is FrameShape)
                return new FrameControl((FrameShape) shape);

            // Shapes of any other type throw NotImplementedException instead of returning null.
            throw new NotImplementedException();
        }
    }
}
