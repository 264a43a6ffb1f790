using System;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton
{
    /// <summary>
    /// A button of a bottom menu: caption, optional icon, and what a click does.
    /// </summary>
    public class MenuButtonModel
    {
        public string Text { get; set; }

        public MenuButtonPresenter Icon { get; set; }

        public Action ClickAction { get; set; }
    }
}
