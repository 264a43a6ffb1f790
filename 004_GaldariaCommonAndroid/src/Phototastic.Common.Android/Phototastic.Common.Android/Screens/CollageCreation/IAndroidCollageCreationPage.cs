/*
 * Android additions to the common collage creation page contract. They cover the containers for
 * the bottom menu and adjustment controls, the bottom space value, and calls to show or hide
 * dialog windows and popups. IsAnyPopupOpen reports popup state, and HidePopup returns a bool.
 */
using Android.Views;
using PhototasticAndroid.Screens.CollageCreation.Dialogs;
using Galdaria.Common.Portable.Geometry;
using Phototastic10.Common;
using PhototasticAndroid.Screens.CollageCreation.Menu;
using Android.Widget;

namespace PhototasticAndroid.Screens.CollageCreation
{
    public interface IAndroidCollageCreationPage : ICollageCreationControlCommon
    {
        float BottomSpace { get; }
        bool IsAnyPopupOpen { get; }
        FrameLayout BottomMenuContainer { get; }
        FrameLayout AdjustmentControlsContainer { get; }

        void ShowDialogPopupWindow(View fw);

        void HideDialogPopupWindow();

        bool HidePopup();

        void ShowAddImageToEmptyTilePopup(PointF transformed);

        void ShowPopup(View addImageToTileView, PointF where, GravityFlags gravityFlags);
    }
}
