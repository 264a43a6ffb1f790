/*
 * Places a list of image brushes as loose tiles on top of the collage. It first measures each
 * image through the collage's size cache, drops any image with a non-positive side and caps the
 * count at GlobalConstants.MaxFreePhotos. The number of photos left then picks a layout and a tile
 * size. Each tile is centred on a layout point, kept inside a margin of one twentieth of the
 * collage, shifted into shape coordinates and added through the collage's ShapeAdder, with a
 * checkpoint after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Environment;
using Galdaria.Common.Portable.Geometry;

namespace Phototastic.Common.CollageControls.ModifyCollage
{
    public class FreePhotosAdder : ILoggable
    {
        private readonly CollageShape _collage;

        public int Height => (int) _collage.TotalWidth;
        public int Width => (int) _collage.TotalHeight;

        public FreePhotosAdder(CollageShape collage)
        {
            _collage = collage;
        }

        public async Task AddNewFreePhotos(List<SerializableSwitchableImageBrush> photos)
        {
            if(!photos.Any())
                return;
            // Works on a copy so the removals below leave the caller's list unchanged.
            photos = photos.ToList();
            Dictionary<SerializableSwitchableImageBrush, Size2> brushToImageSize = new Dictionary<SerializableSwitchableImageBrush, Size2>();
            for (var j = 0; j < photos.Count; j++)
            {
                var imageBrush = photos[j];
                Size2 imageSize = await _collage.ImageSizeCache.GetSize(await imageBrush.CurrentBrushProvider.GetImageFile());
                if (Math.Min(imageSize.Width, imageSize.Height) <= 0)
                {
                    photos.Remove(imageBrush);
                    // Stepping back one revisits the same index, which now holds the photo that
                    // followed the removed one.
                    j--;
                    continue;
                }

                brushToImageSize[imageBrush] = imageSize;
            }
            photos = photos.Take(GlobalConstants.MaxFreePhotos).ToList();
            if (!photos.Any())
                return;

            // Picks the layout row and the divider: one photo uses row 0, six photos use row 5.
            int index = photos.Count - 1;

            var factors = new List<List<PointF>>
            {
                new List<PointF>{new PointF(.5,.5)},
                new List<PointF>{new PointF(.1,.1), new PointF(.9,.9)},
                new List<PointF>{new PointF(.2,.2), new PointF(.5,.5), new PointF(.8,.8)},
                new List<PointF>{new PointF(.2,.2), new PointF(.8,.2), new PointF(.8,.8), new PointF(.2,.8)},
                new List<PointF>{new PointF(.1,.1), new PointF(.9,.1), new PointF(.5,.5), new PointF(.9,.9), new PointF(.1,.9)},
                new List<PointF>{new PointF(.1,.1), new PointF(.9,.1), new PointF(.5,.5), new PointF(.5,.5), new PointF(.9,.9), new PointF(.1,.9)}
            };

            List<float> divider = new List<float> {1.7f, 2.2f, 2.5f, 2.7f, 2.8f, 3f};
            int clampedIdx = System.Math.Min(index, divider.Count - 1);

            // The tile width is the shorter collage side divided by the row's divider. Example:
            // three photos on a 1000x800 collage give clampedIdx 2 and size 800 / 2.5 = 320.
            float size = Math.Min(_collage.TotalWidth, _collage.TotalHeight) / divider[clampedIdx];
            float horBorder = _collage.HorizontalShapesOffset + _collage.TileBorderWidth;
            float verBorder = _collage.VerticalShapesOffset + _collage.TileBorderWidth;

            int i = 0;
            var coordinates = factors[clampedIdx];
            foreach (var brushProvider in photos)
            {
                var imgSize = brushToImageSize[brushProvider];
                float aspect = (float)imgSize.Width / (float)imgSize.Height;
                // The width is fixed to size and the height follows the image's aspect, so a
                // 400x300 image at size 320 becomes 320x240.
                Size2F targetImageSize = new Size2F(size, size / aspect);

                // With more photos than the layout has points, every extra photo lands on the
                // layout's last point.
                var c = coordinates[System.Math.Min(i, coordinates.Count - 1)];
                // Centres the tile on the layout point; in the example, point (.5,.5) gives (500 -
                // 160, 400 - 120) = (340, 280).
                PointF pos = new PointF(_collage.TotalWidth * c.X - targetImageSize.Width/2, _collage.TotalHeight * c.Y - targetImageSize.Height/2);
                // The margin is 5% of each axis, 50 by 40 in the example.
                PointF slack = new PointF(_collage.TotalWidth/20, _collage.TotalHeight/20);

                // The left and top clamps run first, so a tile larger than the space between the
                // margins ends up pinned by the right or bottom clamp.
                if (pos.X < slack.X)
                    pos.X = slack.X;
                if (pos.Y < slack.Y)
                    pos.Y = slack.Y;
                if (pos.X + targetImageSize.Width> _collage.TotalWidth - slack.X)
                    pos.X = _collage.TotalWidth -slack.X - targetImageSize.Width;
                if (pos.Y + targetImageSize.Height > _collage.TotalHeight - slack.Y)
                    pos.Y = _collage.TotalHeight - slack.Y - targetImageSize.Height;

                // Converts from full-collage coordinates to the shape coordinate space, which
                // starts after the shapes offset and the tile border.
                pos.X -= horBorder;
                pos.Y -= verBorder;

                // Each tile gets a random value between -5 and 5 as its last AddFreeTile argument.
                TileShape tile = await _collage.ShapeAdder.AddFreeTile(brushProvider, targetImageSize, pos, GlobalConstants.Random.NextFloat(-5, 5));
                tile.FitAndCenterImage();

                _collage.AddCheckPoint();
                i++;
            }
        }
    }
}
