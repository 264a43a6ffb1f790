/*
 * Debug helpers that push a test image into a collage: the static method picks the first tile
 * without content, loads a fixed file from the app documents folder, and hands its path to a
 * shared handler that places the image in that tile.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Controls;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using Phototastic10.Common;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Imaging;
using Galdaria.Common.Portable.StorageFolders;

namespace PhototasticAndroid.Screens.CollageCreation
{
    public class DEBUG_Helpers : ILoggable
    {
        AppEnvironment AppEnvironment => AppEnvironment.Current;

        public static async Task DEBUG_AddImageToFirstTile(CollageShape collage)
        {
            // Takes the first tile that has no content; when every tile is filled, or there are no
            // tiles, nothing is loaded.
            var tile = collage.Tiles.FirstOrDefault(t => !t.HasContent);
            if (tile != null)
            {
                try
                {
                    var folder = await FolderRegistry.Current.GetFolder(KnownLocation.AppDocuments);
                    var file = await folder.GetFileAsync("TEST3.jpg");

                    var imagesHandler = await DEBUG_HelpersCommon.GetAquiredImagesHanderWithImage(collage, tile, file.Path);
                    await imagesHandler.AddImagesToCollage();
                }
                catch (Exception)
                {
                    // Any exception while finding or adding the file is swallowed, so the collage
                    // is left unchanged.
                    return;
                }
            }
        }

        public async Task DEBUG_AddTileImageAndSticker(CollageCreationActivity collageCreationActivity, CollageController collageController)
        {
        }
    }
}
