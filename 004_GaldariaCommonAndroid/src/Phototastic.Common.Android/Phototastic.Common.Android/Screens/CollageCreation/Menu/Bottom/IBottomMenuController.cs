/*
 * Controls the bottom menu: switches it to a MenuViewState, shows an adjustment control, toggles
 * the add flyout and reports which of these is showing. It is disposable.
 */
using System;
using Phototastic.Common.Android.Collage.MenuControls;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Bottom
{
    public interface IBottomMenuController : IDisposable
    {
        void ShowMenuForViewState(MenuViewState viewState);
        bool IsAddMenuFlyoutShowing { get; }
        void ShowAdjustmentControl(AdjustmentControlBase vm);
        bool IsDefaultMenuOpen { get; }
        bool IsAdjustmentControlShowing { get; }
        void ToggleAddFlyoutMenu();
    }
}
