/*
 * Supplies the background submenu. It has one localized button, and clicking it makes the menu
 * controller show a new background adjustment control for the current collage. The list is built
 * in the constructor and kept in _menuButtons.
 */
#region

using System.Collections.Generic;

using Android.App;


using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;

using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using Galdaria.Common.Platform;

#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.BottomView
{
    public class BackgroundMenu : MenuButtonsModel
    {
        private List<MenuButtonModel> _menuButtons;

        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();


        public BackgroundMenu(IMenuController menuController):base(menuController)
        {
            // GetMenuButtons assigns the field itself, so this assignment stores the same list
            // again. The list is built before MenuIndex is set.
            _menuButtons = GetMenuButtons();
            MenuIndex = 1;
        }

        private List<MenuButtonModel> GetMenuButtons()
        {
            _menuButtons = new List<MenuButtonModel>()
            {
                new MenuButtonModel()
                {
                    Text = AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.Background),
                    ClickAction = () =>
                        MenuController.ShowAdjustmentControl(
                            new BackgroundAdjustmentControl(MenuController.CollageController)
                        )
                }
            };

            return _menuButtons;
        }
    }
}
