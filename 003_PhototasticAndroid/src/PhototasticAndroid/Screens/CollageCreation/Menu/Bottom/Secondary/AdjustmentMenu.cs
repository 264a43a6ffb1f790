/*
 * Secondary menu listing adjustment tools, where each button opens an adjustment control rather
 * than another menu. The rounded-corners button appears only when the collage has tiles. The
 * MenuIndex given to each control is what BottomMenuController compares to choose the slide
 * direction between controls.
 */
using System.Collections.Generic;
using Phototastic.Common.Android.Collage.MenuControls;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Bottom.Secondary
{
    public class AdjustmentMenu : MenuButtonsModel {
        private List<MenuButtonModel> _menuButtons = null;

        /// <summary>
        /// The list is built once per instance. BottomMenuController creates a new AdjustmentMenu
        /// each time this state is shown, so the tile count is checked again at every opening.
        /// </summary>
        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();


        public AdjustmentMenu(MenuController menuController) : base(menuController) {

            MenuIndex = 1;
        }

        private List<MenuButtonModel> GetMenuButtons() {
            var activity = AppEnvironment.Activity;

            _menuButtons = new List<MenuButtonModel>
            {
                new MenuButtonModel()
                {
                    Icon = null,
                    Text = activity.Resources.GetLocalizedString(Resource.String.border_caption),
                    ClickAction = () => ShowAdjustmentControl(new SizeAdjustmentControl(MenuController.CollageController) { MenuIndex = 2})
                }
            };

            
            // A collage with zero tiles gets only the border button, whose SizeAdjustmentControl
            // has MenuIndex 2.
            if (CollageController.NumberOfTiles>0) {
                _menuButtons.Add(new MenuButtonModel() {
                    Icon = null,
                    Text = activity.Resources.GetLocalizedString(Resource.String.rounded_corners_caption),
                    ClickAction = () => ShowAdjustmentControl(new BorderSettingsControl(CollageController) { MenuIndex = 3 }),
                });
            }
            
            

            return _menuButtons;
        }

    }
}
