/*
 * Renders the collage view to a bitmap at the given resolution, saves the current collage and
 * builds a thumbnail. Both images are then written as JPEG to paths from the collage state, and
 * the bitmaps and paths are returned together.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Media;
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Environment;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Platform.Extensions;


namespace PhototasticAndroid.Screens.CollageCreation
{
    public class CollageBitmapExporter
    {
        private readonly CollageShape _collage;

        private CollageState CollageState => _collage.State;
        private AppState AppState => CommonAppEnvironment.Current.AppState;

        public CollageBitmapExporter(CollageShape collage)
        {
            _collage = collage;
        }

        public async Task<ExportImageResult> Export(int resolution, Activity activity)
        {
            var fullSizeImage = await _collage.GetView().RenderToBitmap(activity, resolution);

            // The collage is saved after rendering and before any image file is written.
            await AppState.CurrentCollage.Save();

            var thumbnailSize = SizeConstants.CollageThumbnailSize;
            // The float casts keep the aspect ratio fractional: a 1000 by 2000 render gives 0.5
            // instead of 0.
            var thumbnailSizes = AspectUtil.GetWithAtLeastThatSize((float)fullSizeImage.Width / fullSizeImage.Height, (float)thumbnailSize);
            // ExtractThumbnail scales and center-crops the full image to the computed size.
            var thumbnailImage = ThumbnailUtils.ExtractThumbnail(fullSizeImage, (int)thumbnailSizes.Width, (int)thumbnailSizes.Height);

            var fullSizeImagePath = CollageState.FullSizeImagePath(ImageFileFormat.Jpg);
            fullSizeImage.SaveAsJpg(fullSizeImagePath, GlobalConstants.JpegExportQuality);

            var thumbImagePath = CollageState.ThumbnailPath;
            thumbnailImage.SaveAsJpg(thumbImagePath, GlobalConstants.JpegExportQuality);

            // The full-size bitmap is returned without being recycled, so the caller holds it.
            return new ExportImageResult
            {
                Bitmap = fullSizeImage,
                Thumbnail = thumbnailImage,
                FullSizeImagePath = fullSizeImagePath,
                ThumbnailImagePath = thumbImagePath
            };
        }
    }
}
