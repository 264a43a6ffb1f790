using System.Threading.Tasks;
using Android.App;
using Phototastic.Common;
using Phototastic.Common.Environment;
using Phototastic10.Common;

namespace PhototasticAndroid.Screens.CollageCreation
{
    /// <summary>
    /// Saves the collage in the editor for saving to the gallery or sharing: renders it without selection
    /// (CollageBitmapExporter, which also saves the collage state and writes its JPEGs) and puts it on top of
    /// the user's creations; a collage made from a design counts a view of that design on the server.
    /// </summary>
    public class ShareAndSaveBase
    {
        private readonly CommonCollageController _collageController;

        public ShareAndSaveBase(CollageController collageController)
        {
            _collageController = collageController;
        }

        public async Task<ExportImageResult> Save(OutputQuality outputQuality, Activity activity)
        {
            _collageController.DeselectAll();

            var result = await new CollageBitmapExporter(_collageController.CollageShape).Export((int)outputQuality, activity);

            var environment = CommonAppEnvironment.Current;
            var collage = environment.AppState.CurrentCollage;
            var designContainerName = environment.AppState.SelectedCollageTemplate.DesignSourceAssetContainerName;
            await environment.AppState.RecentCollagesStorage.AddOrUpdate(collage, designContainerName);
            environment.Analytics.LogCollageState(collage, designContainerName);
            environment.TrendingDesignViewModel.UpdateTrendingCount();

            return result;
        }
    }
}
