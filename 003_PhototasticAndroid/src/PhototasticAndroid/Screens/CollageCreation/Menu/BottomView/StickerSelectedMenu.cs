/*
 * Provides the menu shown when a sticker is selected. It holds a single Remove button with an
 * icon, and the button opens the selected-sticker adjustment control. The constructor builds
 * nothing: the list is created on the first read of MenuButtons and reused after that.
 */
#region
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;




using Environment = System.Environment;
using Exception = System.Exception;
using FileNotFoundException = System.IO.FileNotFoundException;
using FileStream = System.IO.FileStream;
using IOException = System.IO.IOException;
using Object = Java.Lang.Object;
using Path = System.IO.Path;
using String = System.String;
using Uri = Android.Net.Uri;


using Phototastic.Common.Android;

using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.Fonts;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;

using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Imaging;
using Galdaria.Common.Platform;


using R = Phototastic.Common.Android.Resource;

#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.BottomView
{
    public class StickerSelectedMenuModel : MenuButtonsModel
    {
        private List<MenuButtonModel> _menuButtons;

        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();

        public StickerSelectedMenuModel(MenuController menuController) : base(menuController)
        {
            MenuIndex = 2;
        }

        private List<MenuButtonModel> GetMenuButtons()
        {
            _menuButtons = new List<MenuButtonModel>()
            {
                new MenuButtonModel()
                {
                    // The label comes from Application.Context resources through GetString, not
                    // from the activity's GetLocalizedString as in the add-sticker and background
                    // menus. The click passes CollageController, not
                    // MenuController.CollageController, to a newly made control on each tap.
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.menu_remove),
                    Text = Application.Context.Resources.GetString(Resource.String.Remove),
                    ClickAction = () => ShowAdjustmentControl(
                        new SelectedStickerAdjustmentControl(CollageController))
                }
            };

            return _menuButtons;
        }
    }
}
