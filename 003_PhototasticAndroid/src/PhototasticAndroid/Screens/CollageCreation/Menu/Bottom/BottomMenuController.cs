/*
 * Drives the bottom area of the collage editor by mapping a MenuViewState to a menu model,
 * building that model's view and sliding it into one TransitionView, while a second TransitionView
 * above it holds at most one adjustment control. ShowMenuForViewState always closes any open
 * adjustment control, and ShowAdjustmentControl replaces the open control with a new one. The
 * default, empty, tile, sticker, text, background and add-sticker menus are built once and reused.
 * The adjustment, template and frame menus are rebuilt on every request. Both public show paths
 * end by asking the collage controller to re-zoom with the value 400.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic10.Common;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation.Menu.Bottom.Main;
using PhototasticAndroid.Screens.CollageCreation.Menu.Bottom.Secondary;
using PhototasticAndroid.Screens.CollageCreation.Menu.BottomView;
using Galdaria.Common.Platform.Controls.Transition;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Switch = Android.Widget.Switch;
using View = Android.Views.View;


namespace PhototasticAndroid.Screens.CollageCreation.Menu.Bottom
{
    public class BottomMenuController : ILoggable, IBottomMenuController, IDisposable {
        private readonly TransitionView _slideMenuView;
        private readonly TransitionView _adjustmentControlView;

        private readonly CollageController _collageController;
        private readonly MenuController _menuController;
        private readonly IAndroidCollageCreationPage _collageCreationPage;

        private View _currentMenuView;// The menu that is currently being shown. 
        private AddButtonWithOptions AddButtonWithOptions { get; }
        private TileSelectedMenu TileSelectedMenu { get; }
        private StickerSelectedMenuModel StickerSelectedMenu { get; }
        private TextSelectedMenu TextSelectedMenu { get; }

        /// <summary>
        /// RefreshMenu swaps in a new BackgroundMenu, so unlike the other cached menus this one has
        /// a setter.
        /// </summary>
        private BackgroundMenu CollageBackgroundMenu { get; set; }

        private AddStickerMenu AddStickerMenu { get; set; }

        protected MenuButtonsModel EmptyMenu { get; }
        public MenuViewState CurrentViewState { get; set; }

        public MenuButtonsModel CurrentMenu { get; set; }

        /// <summary>
        /// This is a reference comparison. It is true only while the cached DefaultMenu instance is
        /// current, and false right after construction because CurrentMenu starts as EmptyMenu.
        /// </summary>
        public bool IsDefaultMenuOpen => CurrentMenu == DefaultMenu;
        public DefaultMenuModel DefaultMenu { get; }
        /// <summary>
        /// ShowAdjustmentControl sets this and ShowMenuForViewState clears it; null means no
        /// control is on screen.
        /// </summary>
        public AdjustmentControlBase SelectedAdjustmentControl { get; private set; }

        public bool IsAdjustmentControlShowing => SelectedAdjustmentControl != null;

        public bool IsAddMenuFlyoutShowing => AddButtonWithOptions.IsMenuButtonsOpen;

        public BottomMenuController(CollageController collageController, MenuController menuController,
            IAndroidCollageCreationPage collageCreationPage) {

            _collageController = collageController;
            _menuController = menuController;
            _collageCreationPage = collageCreationPage;

             AddButtonWithOptions =
                new AddButtonWithOptions(AppEnvironment.Activity, _menuController.CollageController);
            EmptyMenu=new Bottom.Main.EmptyMenuModel(menuController);
            DefaultMenu=new DefaultMenuModel(menuController);

            StickerSelectedMenu=new StickerSelectedMenuModel(menuController);
            TileSelectedMenu=new TileSelectedMenu(menuController);
            TextSelectedMenu=new TextSelectedMenu(menuController);
            CollageBackgroundMenu =new BackgroundMenu(menuController);
            AddStickerMenu= new AddStickerMenu(menuController);



            // Nothing is placed in _slideMenuView until the first ShowMenuForViewState call.
            CurrentMenu = EmptyMenu;

            // Both transition views share one animation duration and are added to the page's
            // containers here, so the page's BottomMenuContainer and AdjustmentControlsContainer
            // must already be available.
            _slideMenuView = new TransitionView() {AnimationDuration = global::Phototastic.Common.GlobalConstants.Android.MenuAnimationDurationInMilliSeconds };

            collageCreationPage.BottomMenuContainer.AddView(_slideMenuView);

            _adjustmentControlView = new TransitionView() {AnimationDuration = global::Phototastic.Common.GlobalConstants.Android.MenuAnimationDurationInMilliSeconds };
            collageCreationPage.AdjustmentControlsContainer.AddView(_adjustmentControlView);
        }


        /// <summary>
        /// Does nothing during sticker search. Otherwise it replaces the background menu and
        /// re-shows the current state. For CollageBackground, that makes the new instance current,
        /// and it animates in because it differs from the old one.
        /// </summary>
        private void RefreshMenu(IProductDescription productDescription) {
            if (CurrentViewState == MenuViewState.StickerSearch) {
                return;
            }

            CollageBackgroundMenu = new BackgroundMenu(_menuController);
            ShowMenuForViewState(CurrentViewState);
        }

        public void ShowMenuForViewState(MenuViewState viewState) {

            // Kept to decide below whether to deselect the previous model and whether to animate.
            var oldMenu = CurrentMenu;

            CurrentViewState = viewState;

            // Undefined falls back to the default menu, and unlisted states get EmptyMenu.
            // AdjustmenstMenu, TemplateMenu and FrameMenu create a new model each time, so
            // requesting one of them again still counts as a change of menu.
            switch (viewState) {
                case MenuViewState.MainMenu:
                case MenuViewState.Undefined:
                    CurrentMenu = DefaultMenu;
                    break;
                case MenuViewState.TextSelectedMenu:
                    CurrentMenu = TextSelectedMenu;
                    break;
                case MenuViewState.StickerSelectedMenu:
                    CurrentMenu = StickerSelectedMenu;
                    break;
                case MenuViewState.TileSelectedMenu:
                    CurrentMenu = TileSelectedMenu;
                    break;
                case MenuViewState.CollageBackground:
                    CurrentMenu = CollageBackgroundMenu;
                    break;
                case MenuViewState.AdjustmenstMenu:
                    CurrentMenu = new AdjustmentMenu(_menuController);
                    break;
                case MenuViewState.TemplateMenu:
                    CurrentMenu = new TemplateMenu(_menuController,_collageCreationPage);
                    break;
                case MenuViewState.FrameMenu:
                    CurrentMenu = new FrameMenu(_menuController);
                    break;
                case MenuViewState.AddStickerMenu:
                    CurrentMenu = AddStickerMenu;
                    break;
                default:
                    CurrentMenu = EmptyMenu;
                    break;
            }

            // Deselect runs only when the model instance changes, so re-showing a cached menu such
            // as TextSelectedMenu leaves its selection alone.
            if (CurrentMenu != oldMenu) {
                oldMenu?.Deselect();
            }

            // With an adjustment control open, the menu comes in with RightIn. Otherwise the
            // default menu uses DownIn/Up and any other menu uses LeftIn/Left. For example, going
            // from the default menu to TemplateMenu with no control open slides the new template
            // menu in with LeftIn.
            var leftToRightAnimation = TransitionDirection.RightIn;
            var rightToLeftAnimation = TransitionDirection.Right;

            if (!IsAdjustmentControlShowing) {
                leftToRightAnimation = TransitionDirection.DownIn;
                rightToLeftAnimation = TransitionDirection.Up;

                if (CurrentMenu != DefaultMenu) {
                    leftToRightAnimation = TransitionDirection.LeftIn;
                    rightToLeftAnimation = TransitionDirection.Left;
                }
            }



            // The view is rebuilt on every call, but it reaches the screen only through the
            // animation below.
            _currentMenuView = GetMenuView(CurrentMenu);

            // When the menu instance is unchanged and no control is open, nothing is animated and
            // the view already on screen stays.
            if (CurrentMenu != oldMenu || IsAdjustmentControlShowing) {
                _slideMenuView.AnimateView(_currentMenuView, leftToRightAnimation, rightToLeftAnimation);
            }

            // The control is closed only after the directions were chosen, because
            // IsAdjustmentControlShowing had to reflect the open control above.
            SelectedAdjustmentControl?.Closed();
            SelectedAdjustmentControl = null;

            // Passing null slides any adjustment view out downward and leaves the upper container
            // empty.
            _adjustmentControlView.AnimateView(null, TransitionDirection.None, TransitionDirection.Down);
            _collageController.HandleCollageZoom(400);
        }

        /// <summary>
        /// The default menu gets its fixed layout with the shared add button. Every other model is
        /// shown as a scrolling list whose close icon calls SetDefaultMenu.
        /// </summary>
        private View GetMenuView(MenuButtonsModel vm)
        {
            
            var emptyParams = _collageCreationPage.BottomMenuContainer.LayoutParameters;

            var menuView = vm is DefaultMenuModel
                  ? new DefaultBottomMenuView(AddButtonWithOptions).GetView(_menuController)
                  : new BottomMenuView(SetDefaultMenu).GetView(vm);

            
            return menuView;
        }

        /// <summary>
        /// This is the close-icon handler for list menus; it hands closing to the collage
        /// controller instead of switching states here.
        /// </summary>
        void SetDefaultMenu() {
            _collageController.CloseAnyOpenMenuAndDeselect();
        }

        /// <summary>
        /// A control whose Tag equals the open control's Tag is ignored, so tapping the same tool
        /// twice does not reopen it.
        /// </summary>
        public void ShowAdjustmentControl(AdjustmentControlBase vm) {
            if (SelectedAdjustmentControl?.Tag == vm.Tag) return;
            
            // The first control slides in with RightIn and has nothing to slide out. Between
            // controls, MenuIndex sets the direction: going from index 2 to 3 gives LeftIn/Left,
            // and going from 3 to 2 gives DownIn/Up.
            var leftToRightAnimation = TransitionDirection.RightIn;
            var rightToLeftAnimation = TransitionDirection.None;

            if (SelectedAdjustmentControl != null) {
                leftToRightAnimation = vm.MenuIndex > SelectedAdjustmentControl?.MenuIndex
                    ? TransitionDirection.LeftIn
                    : TransitionDirection.DownIn;

                rightToLeftAnimation = vm.MenuIndex > SelectedAdjustmentControl?.MenuIndex
                    ? TransitionDirection.Left
                    : TransitionDirection.Up;
            }


            // The old control is told it closed before vm becomes current, and vm is opened only
            // after its view has been obtained.
            SelectedAdjustmentControl?.Closed();

            SelectedAdjustmentControl = vm;
            var view = vm.GetView();

            view.Click += View_Click;

            vm.Opened();

            view.SetBackgroundColor(AndroidHelper.GetColor(Resource.Color.primaryDarkColor));
            _adjustmentControlView.AnimateView(view, leftToRightAnimation, rightToLeftAnimation);
            _collageController.HandleCollageZoom(400);
        }

        public void Dispose() {
            
        }

        private void View_Click(object sender, EventArgs e) {
            //Always intercept the click, otherwise it would pass to the lower view
        }

        /// <summary>
        /// Opens or closes the add button's flyout; IsAddMenuFlyoutShowing reports the resulting
        /// state.
        /// </summary>
        public void ToggleAddFlyoutMenu() {
            AddButtonWithOptions.ToggleMenu();
        }
    }
}
