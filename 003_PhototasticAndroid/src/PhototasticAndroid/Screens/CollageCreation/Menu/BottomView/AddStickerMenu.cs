/*
 * Defines the bottom menu for adding a sticker. It has one localized button, and clicking it asks
 * the menu controller to show a sticker adjustment control tied to the current collage controller.
 * The button list is built right away in the constructor, unlike the menus here that wait for the
 * first read of MenuButtons.
 */
#region
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;



using PCLStorage;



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

using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.Fonts;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;

using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Imaging;

using R = Phototastic.Common.Android.Resource;

#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.BottomView
{
    public class AddStickerMenu : MenuButtonsModel
    {
        private List<MenuButtonModel> _menuButtons;
        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();

        public AddStickerMenu(IMenuController menuController) : base(menuController)
        {
            // Because the list is built here rather than on first read, AppEnvironment.Activity
            // must already be available when this menu is constructed. The button label is looked
            // up through that activity's resources at build time.
            _menuButtons = GetMenuButtons();
            MenuIndex = 1; 
        } 

        private List<MenuButtonModel> GetMenuButtons()
        {
            _menuButtons = new List<MenuButtonModel>()
            {
                new MenuButtonModel()
                {
                    // The label is localized once, when the list is built. The click builds a new
                    // StickerAdjustmentControl on every tap, so no control instance is carried
                    // from one tap to the next.
                    Text = AppEnvironment.Activity.Resources.GetLocalizedString(PhototasticAndroid.Resource.String.StickerAdd),
                    ClickAction = () =>
                        MenuController.ShowAdjustmentControl(
                            new StickerAdjustmentControl(MenuController.CollageController)
                        ),
                }
            };

            return _menuButtons;
        }

    }
}
