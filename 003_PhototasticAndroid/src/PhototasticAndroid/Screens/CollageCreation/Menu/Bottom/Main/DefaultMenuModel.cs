/*
 * Menu model for the main collage menu, holding four buttons that switch the menu controller to
 * the adjustment, background, template and frame view states. The list is built on the first read
 * of MenuButtons and cached, so the localized captions are read once per instance.
 */
using System.Collections.Generic;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Bottom.Main
{
    public class DefaultMenuModel : MenuButtonsModel
    {
        private List<MenuButtonModel> _menuButtons=null;

        /// <summary>
        /// GetMenuButtons stores its list in _menuButtons, so every later read returns that same
        /// list.
        /// </summary>
        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();

        public DefaultMenuModel(MenuController menuController) : base(menuController) {
            MenuIndex = 1;
        }

        private List<MenuButtonModel> GetMenuButtons()
        {
            var activity = AppEnvironment.Activity;

            // The order of additions is the button order; each click only asks the menu controller
            // for a view state.
            _menuButtons = new List<MenuButtonModel>
            {
                new MenuButtonModel() {
                    // None of the four buttons sets an icon.
                    Icon = null,
                    Text = activity.Resources.GetLocalizedString(Resource.String.adjustments_menu_caption),
                    ClickAction = () => MenuController.ShowMenuForViewState(MenuViewState.AdjustmenstMenu)
                }
            };

            _menuButtons.Add(new MenuButtonModel() {
                Icon = null,
                Text = activity.Resources.GetLocalizedString(Resource.String.menu_background_header),
                ClickAction = () => MenuController.ShowMenuForViewState(MenuViewState.CollageBackground)

            });
                

            
            _menuButtons.Add(new MenuButtonModel() {
                Icon = null,
                Text = activity.Resources.GetLocalizedString(Resource.String.template_menu_header),
                ClickAction = () => MenuController.ShowMenuForViewState(MenuViewState.TemplateMenu)
            });

            

            _menuButtons.Add(new MenuButtonModel
            {
                Icon = null,
                Text = activity.Resources.GetLocalizedString(Resource.String.frames_caption),
                ClickAction = () => MenuController.ShowMenuForViewState(MenuViewState.FrameMenu)
            });
            


            return _menuButtons;
        }
    }
}
