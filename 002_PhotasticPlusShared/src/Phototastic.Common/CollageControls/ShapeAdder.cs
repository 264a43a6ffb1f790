using System;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.StorageFiles;

namespace Phototastic.Common.CollageControls
{
    /// <summary>
    /// Puts new shapes (stickers, free photos) into a collage, sized and placed for it.
    /// </summary>
    public class ShapeAdder
    {
        /// <summary>A new sticker's longer side, relative to the collage's shorter side.</summary>
        private const float StickerSizeFactor = 0.4f;
        private const int OverlayZIndexStep = 4;

        private readonly CollageShape _collage;

        private ShapeRegister ShapeRegister => _collage.ShapeRegister;

        public ShapeAdder(CollageShape collage)
        {
            _collage = collage;
        }

        /// <summary>
        /// Adds the image as a sticker in the middle of the collage, above all other shapes.
        /// </summary>
        public async Task<StickerShape> AddNewSticker(FromFolderKeyStorageFileProvider fileProvider, IImageSizeProvider imageSizeProvider)
        {
            var file = await fileProvider.GetFile();
            var imageSize = await imageSizeProvider.GetImageSize(file.Path);
            if (imageSize.Width <= 0 || imageSize.Height <= 0) throw new ArgumentException("Couldnt load sticker image " + file.Path);

            var maxSize = Math.Min(_collage.Width, _collage.Height) * StickerSizeFactor;
            var aspect = (float)imageSize.Width / imageSize.Height;
            var size = aspect > 1 ? new Size2F(maxSize, maxSize / aspect) : new Size2F(maxSize * aspect, maxSize);
            var center = new Vector2(_collage.TotalWidth / 2, _collage.TotalHeight / 2); // overlays lie in the whole collage, borders included

            var state = StickerState.GetDefault(center, new Vector2(1, 1), size, new SerializableImageBrushFromFolderKey(fileProvider));
            state.ZIndex = HighestZIndex + OverlayZIndexStep;

            return (StickerShape)await _collage.AddShape(state);
        }

        /// <summary>
        /// Adds a photo that belongs to no predefined tile (no border) at the position, above the other tiles.
        /// </summary>
        public async Task<TileShape> AddFreeTile(SerializableSwitchableImageBrush brush, Size2F size, PointF position, float rotation)
        {
            var state = new TileState(position.X, position.Y, size.Width, size.Height)
            {
                IsPredefined = false,
                TileBrush = brush,
                Rotation = rotation,
                ZIndex = ShapeRegister.HighestTileZIndex + 1
            };

            return (TileShape)await _collage.AddShape(state);
        }

        private int HighestZIndex => ShapeRegister.ContainedShapes.Select(s => s.ZIndex).DefaultIfEmpty(0).Max();
    }
}
