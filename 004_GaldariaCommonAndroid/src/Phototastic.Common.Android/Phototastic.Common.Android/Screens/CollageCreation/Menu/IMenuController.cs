/*
 * Menu controller contract together with the MenuViewState enum. The controller moves between
 * menus by view state, by the selection under a touch point, or back. It also exposes its
 * CollageController and hosts adjustment controls. GoBack, ShowDefaultMenu and CloseAnyOpenMenu
 * return a bool.
 */
using System;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.CollageControls;
using Galdaria.Common.Portable.Geometry;

namespace PhototasticAndroid.Screens.CollageCreation.Menu
{
    public interface IMenuController : IDisposable
    {
        bool GoBack();
        bool ShowDefaultMenu();
        void CloseAddToTilePopup();
        void ShowMenuBasedOnSelection(PointF touchLocation);
        bool CloseAnyOpenMenu();
        void ShowMenuForViewState(MenuViewState addStickerMenu);


        bool IsAdjustmentControlShowing { get; }

        CollageController CollageController { get; }

        void ShowAdjustmentControl(AdjustmentControlBase adjustmentControlBase);
    }

    public enum MenuViewState
    {
        None,
        DefaultMenu,
        TemplateMenu,
        BackgroundsMenu,
        AdjustmentMenu,
        FrameMenu,
        TileWithPhotoSelected,
        StickerSelected,
        EmptyTileSelected,
        TextSelected,
        AddStickerMenu,
        StickerSearch,

        /// <summary>
        /// The names from here on are aliases with the values of earlier members. A switch cannot
        /// list both an alias and its target, and ToString may return either name.
        /// </summary>
        MainMenu = DefaultMenu,
        Undefined = None,
        CollageBackground = BackgroundsMenu,
        AdjustmenstMenu = AdjustmentMenu,
        TileSelectedMenu = TileWithPhotoSelected,
        StickerSelectedMenu = StickerSelected,
        TextSelectedMenu = TextSelected
    }
}
