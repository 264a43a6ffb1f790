/*
 * Defines the menu for a selected text item, with five icon buttons: edit, font, color, background
 * color and more. Edit awaits the collage controller's add-or-edit text operation directly. Each
 * of the other four opens a newly created adjustment control through ShowAdjustmentControl, each
 * with its own MenuIndex.
 */
#region

using System.Collections.Generic;

using Android.App;
using Phototastic10.Common;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.Fonts;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;
using Galdaria.Common.Platform;


#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.BottomView
{
    public class TextSelectedMenu: MenuButtonsModel
    {
        private List<MenuButtonModel> _menuButtons;
        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();

        public TextSelectedMenu(IMenuController menuController) : base(menuController)
        {
            // Only MenuIndex is set here. The button list is not built until MenuButtons is first
            // read, so the resource lookups for labels and icons happen at that point, not at
            // construction.
            MenuIndex = 2;
        }

        private List<MenuButtonModel> GetMenuButtons()
        {
            // Each click constructs a new control, and none is reused between taps. The two color
            // buttons also set different Tag values, TextForegroundColorMenu and
            // TextBackgroundColorMenu, so the foreground and background controls carry distinct
            // tags.
            _menuButtons = new List<MenuButtonModel>()
            {
                new MenuButtonModel()
                {
                    // The edit action does not open an adjustment control. It casts
                    // CollageController to CommonCollageController, which throws
                    // InvalidCastException for any other controller type, and then awaits
                    // AddOrEditText.
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.ic_edit_white_24dp),
                    Text = Application.Context.Resources.GetString(Resource.String.Edit),
                    ClickAction = async () => await ((CommonCollageController)CollageController).AddOrEditText()
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.ic_font_white_24dp),
                    Text = Application.Context.Resources.GetString(Resource.String.Font),
                    ClickAction = () => ShowAdjustmentControl(
                        new FontSelectionAdjustmentControl(CollageController)
                    {
                        MenuIndex = 4
                    })
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.ic_color_white_24dp),
                    Text = Application.Context.Resources.GetString(Resource.String.Color),
                    ClickAction = () => ShowAdjustmentControl(
                        new TextColourAdjustmentControl(CollageController)
                        {
                            MenuIndex = 6,
                            Tag = "TextForegroundColorMenu"
                        })
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.ic_bg_color_white_24dp),
                    Text = Application.Context.Resources.GetString(Resource.String.BgColor),
                    ClickAction = () => ShowAdjustmentControl(
                        new TextBackgroundAdjustmentControl(CollageController)
                        {
                            MenuIndex = 8,
                            Tag = "TextBackgroundColorMenu"
                        })
                },

                new MenuButtonModel()
                {
                    Icon = new MenuButtonFromDrawableResourcePresenter(Resource.Drawable.ic_more_white_24dp),
                    Text = Application.Context.Resources.GetString(Resource.String.More),
                    ClickAction = () => ShowAdjustmentControl(
                        new TextOptionsControl(CollageController)
                        {
                            MenuIndex = 9
                        })
                }
            };

            return _menuButtons;
        }
    }
}
