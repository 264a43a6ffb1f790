using System.Collections.Generic;
using Phototastic.Common.Android.Collage.MenuControls;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;

namespace PhototasticAndroid.Screens.CollageCreation.Menu
{
    /// <summary>
    /// A bottom menu: its buttons, its place among the menus (for the slide direction), and the adjustment
    /// controls its buttons open through the menu controller.
    /// </summary>
    public abstract class MenuButtonsModel
    {
        protected MenuButtonsModel(IMenuController menuController)
        {
            MenuController = menuController;
        }

        protected IMenuController MenuController { get; }

        protected CollageController CollageController => MenuController.CollageController;

        public int MenuIndex { get; protected set; }

        public abstract List<MenuButtonModel> MenuButtons { get; }

        protected void ShowAdjustmentControl(AdjustmentControlBase adjustmentControl)
        {
            MenuController.ShowAdjustmentControl(adjustmentControl);
        }

        /// <summary>
        /// Another menu took this one's place; a menu that keeps state while shown resets it here.
        /// </summary>
        public virtual void Deselect()
        {
        }
    }
}
