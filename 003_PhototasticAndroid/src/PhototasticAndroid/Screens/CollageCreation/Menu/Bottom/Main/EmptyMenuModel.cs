using System.Collections.Generic;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Bottom.Main
{
    /// <summary>
    /// The menu without buttons (only its close button), e.g. while an empty tile is selected and its popup
    /// offers what to put into it.
    /// </summary>
    public class EmptyMenuModel : MenuButtonsModel
    {
        public override List<MenuButtonModel> MenuButtons { get; } = new List<MenuButtonModel>();

        public EmptyMenuModel(MenuController menuController) : base(menuController)
        {
        }
    }
}
