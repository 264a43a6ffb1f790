/*
 * Builds the buttons for the frame submenu of the collage editor. One button always opens a
 * collage-wide frame adjustment control. A second button, for tile frames, is added only when the
 * collage has tiles. The list is built the first time MenuButtons is read and is then kept in
 * _menuButtons, so the click lambdas and the tile check all come from that first build.
 */
using System.Collections.Generic;
using Android.App;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic10.Common;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Bottom.Secondary
{
     public class FrameMenu : MenuButtonsModel
    {
        private List<MenuButtonModel> _menuButtons;
     
        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();

        public FrameMenu(MenuController menuController) : base(menuController)
        {
        }

        private List<MenuButtonModel> GetMenuButtons()
        {
            // The field is assigned here, before the list is filled, so that the MenuButtons
            // getter returns this same list on later reads instead of rebuilding it.
            _menuButtons = new List<MenuButtonModel>();

            var context = AppEnvironment.Activity;

            _menuButtons.Add(new MenuButtonModel()
            {
                Text = context.Resources.GetLocalizedString(Resource.String.CollageFrame),
                ClickAction = () =>
                {
                    ShowAdjustmentControl(
                        new CollageFrameAdjustmentControl(MenuController.CollageController)
                        {
                            MenuIndex = 2
                        }
                    ); 
                }
            });

            // The tile count is checked only once, when the list is built. If the collage gains or
            // loses tiles later, the menu keeps the button set from the first build. The cast
            // throws InvalidCastException when CollageController is not a CommonCollageController.
            if (((CommonCollageController)CollageController).NumberOfTiles > 0)
                _menuButtons.Add(new MenuButtonModel()
                {
                    Text = context.Resources.GetLocalizedString(Resource.String.TileFrame),
                    ClickAction = () =>
                    {
                        ShowAdjustmentControl(
                            new TileFrameAdjustmentControl(MenuController.CollageController)
                            {
                                MenuIndex = 3
                            }
                        ); 
                    }
                });

            return _menuButtons;
        }
    }
}
