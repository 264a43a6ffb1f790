/*
 * Builds the menu shown for a selected collage tile. Each button gets an icon and a label from
 * Application.Context resources. Filter and shape go through MenuController.ShowAdjustmentControl,
 * while stroke and rotate call ShowAdjustmentControl directly; filter and rotate each receive a
 * new TileEffectSelectorViewModelImageHandler. Crop leaves the editor for ImageCropActivity. The
 * list is created on the first read of MenuButtons.
 */
#region

using System.Collections.Generic;
using Android.App;
using Android.Content;
using Phototastic10.Common;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.Fonts;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Imaging;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;
using Galdaria.Common.Platform;

#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.BottomView
{
    public class TileSelectedMenu: MenuButtonsModel
    {
        private List<MenuButtonModel> _menuButtons;

        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();

        public TileSelectedMenu(IMenuController menuController) : base(menuController)
        {
            MenuIndex = 3;
        }

        private List<MenuButtonModel> GetMenuButtons()
        {
            // The buttons go into the list in this order: filter, shape, stroke, rotate, crop. The
            // stroke button opens the same TileFrameAdjustmentControl type, with the same
            // MenuIndex of 3, as the tile-frame button in the frame submenu.
            _menuButtons = new List<MenuButtonModel>()
            {
                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.menu_filter),
                    Text = Application.Context.Resources.GetString(Resource.String.Filter),
                    ClickAction = () => MenuController.ShowAdjustmentControl(
                        new TileFilterAdjustmentControl(CollageController, new TileEffectSelectorViewModelImageHandler())
                        {
                            MenuIndex = 1
                        })
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.menu_shape),
                    Text = Application.Context.Resources.GetString(Resource.String.Shape),
                    ClickAction = () => MenuController.ShowAdjustmentControl(
                        new TileShapeAdjustmentControl(CollageController)
                        {
                            MenuIndex = 2
                        })
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.menu_stroke),
                    Text = Application.Context.Resources.GetString(Resource.String.Stroke),
                    ClickAction = () => ShowAdjustmentControl(
                        new TileFrameAdjustmentControl(CollageController)
                        {
                            MenuIndex = 3
                        })
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.menu_rotate),
                    Text = Application.Context.Resources.GetString(Resource.String.RotateAndChange),
                    ClickAction = () => ShowAdjustmentControl(
                        new Phototastic.Common.Android.Collage.AdjustmentControls.RotateFlipTileControl(CollageController, new TileEffectSelectorViewModelImageHandler())
                        {
                            MenuIndex = 4
                        } )
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.menu_crop),
                    Text = Application.Context.Resources.GetString(Resource.String.Crop),
                    ClickAction = async () =>
                   {
                       // Crop reads the brush of the tile that is selected at click time. A null
                       // SelectedTile would throw here.
                       var b = ((CommonCollageController)CollageController).SelectedTile.TileBrush;
                       // Only a brush that can supply an image file is cropped. For any other
                       // brush type nothing is opened, but the usage event below is still logged.
                       if (b is Galdaria.Common.Portable.Brushes.Image.IImageBrushProvider imageBrush)
                       {
                           // The file is awaited before the intent is built, so the crop activity
                           // starts only once the path is known.
                           var imageFilePath = await imageBrush.GetImageFile();



                           // The intent is addressed to the activity that the CrossCurrentActivity
                           // plugin reports as current, because StartActivityForResult needs an
                           // Activity rather than the application context.
                           var intent = new Intent(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity,
                               typeof(ImageCropActivity));
                           // The image is passed as a path string under this key, and the
                           // receiving activity has to read it with the same name.
                           intent.PutExtra("selectedImageFilePath",
                               imageFilePath.Path);
                           // The crop result comes back through the current activity's
                           // OnActivityResult with request code 3, which is how that callback can
                           // tell this request apart from others.
                           Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity
                               .StartActivityForResult(
                                   intent, 3);
                       }

                       AppEnvironment.Current.Analytics.LogFeatureUsed("ImageCrop");

                   }
                }
            };

            return _menuButtons;
        }
    }
}
