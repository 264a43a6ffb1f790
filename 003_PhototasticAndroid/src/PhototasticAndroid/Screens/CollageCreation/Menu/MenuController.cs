using Phototastic.Common;
using Phototastic.Common.Android.Collage.MenuControls;
using PhototasticAndroid.Screens.CollageCreation.Menu.Bottom;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Screens.CollageCreation.Menu
{
    /// <summary>
    /// Decides what the editor's bottom menu shows: the default menu when nothing is selected, the menu of
    /// the selected tile, text or sticker, the sub menus and adjustment controls the buttons open, and the
    /// popup that offers a photo or colour for an empty tile.
    /// </summary>
    public class MenuController : IMenuController
    {
        private readonly CollageCreationActivity _activity;

        public MenuController(CollageController collageController, CollageCreationActivity activity)
        {
            CollageController = collageController;
            _activity = activity;
        }

        public CollageController CollageController { get; }

        public BottomMenuController BottomMenu { get; set; }

        public bool IsAdjustmentControlShowing => BottomMenu?.IsAdjustmentControlShowing ?? false;

        public bool ShowDefaultMenu()
        {
            if (BottomMenu == null)
                return false;

            BottomMenu.ShowMenuForViewState(MenuViewState.MainMenu);
            return true;
        }

        /// <param name="touchLocation">Where the selecting tap was, in window coordinates (default: unknown);
        /// the empty tile's popup shows there.</param>
        public void ShowMenuBasedOnSelection(PointF touchLocation)
        {
            var selectionState = CollageController.SelectionState;
            BottomMenu?.ShowMenuForViewState(GetViewState(selectionState));

            if (selectionState != SelectionState.EmptyTileSelected)
                CloseAddToTilePopup();
            else if (touchLocation != default(PointF))
                _activity.PopupHandler?.ShowAddImageToEmptyTilePopup(touchLocation);
        }

        public void ShowMenuForViewState(MenuViewState viewState)
        {
            BottomMenu?.ShowMenuForViewState(viewState);
        }

        public void ShowAdjustmentControl(AdjustmentControlBase adjustmentControlBase)
        {
            BottomMenu?.ShowAdjustmentControl(adjustmentControlBase);
        }

        /// <summary>
        /// Closes the add flyout, an adjustment control or a sub menu, back to the menu of the selection.
        /// </summary>
        /// <returns>Whether anything was open.</returns>
        public bool CloseAnyOpenMenu()
        {
            if (BottomMenu == null)
                return false;

            var wasFlyoutOpen = BottomMenu.IsAddMenuFlyoutShowing;
            if (wasFlyoutOpen)
                BottomMenu.ToggleAddFlyoutMenu();

            var isOtherMenuOpen = IsAdjustmentControlShowing || BottomMenu.CurrentViewState != GetViewState(CollageController.SelectionState);
            if (isOtherMenuOpen)
                ShowMenuBasedOnSelection(default(PointF));

            return wasFlyoutOpen || isOtherMenuOpen;
        }

        public void CloseAddToTilePopup()
        {
            _activity.HidePopup();
        }

        /// <summary>
        /// The back key: closes the add flyout, then the selection together with its menu and adjustment
        /// control (a selection's menu opens its first control by itself), then a sub menu.
        /// </summary>
        /// <returns>False when only the default menu was showing.</returns>
        public bool GoBack()
        {
            if (BottomMenu?.IsAddMenuFlyoutShowing == true)
            {
                BottomMenu.ToggleAddFlyoutMenu();
                return true;
            }

            if (CollageController.SelectedShape != null)
            {
                CollageController.DeselectAll();
                return true;
            }

            return CloseAnyOpenMenu();
        }

        private static MenuViewState GetViewState(SelectionState selectionState)
        {
            switch (selectionState)
            {
                case SelectionState.TileWithContentSelected:
                    return MenuViewState.TileSelectedMenu;
                case SelectionState.EmptyTileSelected:
                    return MenuViewState.EmptyTileSelected;
                case SelectionState.TextSelected:
                    return MenuViewState.TextSelectedMenu;
                case SelectionState.StickerSelected:
                    return MenuViewState.StickerSelectedMenu;
                default:
                    return MenuViewState.MainMenu;
            }
        }

        public void Dispose()
        {
            BottomMenu?.Dispose();
        }
    }
}
