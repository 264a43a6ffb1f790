/*
 * Builds the main bottom menu from a fixed layout with four entries (template, background, frames
 * and adjustments) plus the add button's icon. Tapping an entry asks the menu controller for the
 * matching view state, but not while the add button's flyout is open. A tap also tells the add
 * button that another menu is open and disables the other three entries, so a second entry cannot
 * start while the first menu opens. GetView must run before any tap, since the handlers read the
 * controller it stores.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Platform.Extensions;
using Switch = Android.Widget.Switch;

namespace PhototasticAndroid.Screens.CollageCreation.Menu
{
    class DefaultBottomMenuView : global::Android.Views.View

    {
        /// <summary>
        /// GetView sets this, and all four click handlers use it.
        /// </summary>
        private IMenuController _menuController;

        private AddButtonWithOptions _addStuffButton;

        private LinearLayout _templateLayout, _backgroundLayout, _frameLayout, _adjustmentLayout;

        protected DefaultBottomMenuView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

        public DefaultBottomMenuView(Context context) : base(context) { }

        public DefaultBottomMenuView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public DefaultBottomMenuView(Context context, IAttributeSet attrs, int defStyleAttr) : base(
            context, attrs, defStyleAttr, 0) { }

        /// <summary>
        /// BottomMenuController passes its one AddButtonWithOptions instance every time it builds
        /// this view.
        /// </summary>
        public DefaultBottomMenuView(AddButtonWithOptions addStuffButton) : this(Android.App.Application.Context) {
            _addStuffButton = addStuffButton;
        }

        /// <summary>
        /// Stores the controller, inflates the BottomMenu layout and binds its entries;
        /// BottomMenuController slides the returned view in.
        /// </summary>
        public View GetView(IMenuController menuController) {
            _menuController = menuController;
            LayoutInflater mInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            var view = mInflater.Inflate(Resource.Layout.BottomMenu, null, attachToRoot: true);

            SetUiAndBindings(view);
            view.SetViewGroup_MatchParent_WrapContent_Size();

            return view;
        }

        private void SetUiAndBindings(View view) {
            var activity = AppEnvironment.Activity;

            _templateLayout = view.FindViewById<LinearLayout>(Resource.Id.template_layout);
            _backgroundLayout = view.FindViewById<LinearLayout>(Resource.Id.background_layout);
            _frameLayout = view.FindViewById<LinearLayout>(Resource.Id.frames_layout);
            _adjustmentLayout = view.FindViewById<LinearLayout>(Resource.Id.effects_layout);

            var menuIcon = view.FindViewById<ImageView>(Resource.Id.menu_icon);
            // Each newly built main menu resets the flag that the click handlers set, then hands
            // the menu icon to the add button.
            _addStuffButton.IsOtherMenuOpen = false;
            _addStuffButton?.SetMenuButton(menuIcon);

            var adjust = view.FindViewById<TextView>(Resource.Id.choose_menu_adjustments);
            var sticker = view.FindViewById<TextView>(Resource.Id.stickers);
            var background = view.FindViewById<TextView>(Resource.Id.backgrounds);
            var template = view.FindViewById<TextView>(Resource.Id.template);

            // Captions are read from localized resources each time the view is built.
            adjust.Text = activity.Resources.GetLocalizedString(Resource.String.adjustments_menu_caption);           
            sticker.Text = activity.Resources.GetLocalizedString(Resource.String.frames_caption);
            background.Text = activity.Resources.GetLocalizedString(Resource.String.menu_background_header);
            template.Text = activity.Resources.GetLocalizedString(Resource.String.template_menu_header);



            // Each handler is removed before it is added, so binding this instance again does not
            // attach it twice.
            _templateLayout.Click -= OpenTemplate;
            _templateLayout.Click += OpenTemplate;
            _backgroundLayout.Click -=OpenBackground;
            _backgroundLayout.Click +=OpenBackground;
            _frameLayout.Click -= OpenFrames;
            _frameLayout.Click += OpenFrames;
            _adjustmentLayout.Click -= OpenAdjustments;
            _adjustmentLayout.Click += OpenAdjustments;
        }

        /// <summary>
        /// Blocked while the add flyout is open. Otherwise the frames, adjustments and background
        /// entries are disabled before the state change.
        /// </summary>
        private void OpenTemplate(object sender, EventArgs e) {
            if (_addStuffButton.IsMenuButtonsOpen) {
                return;
            }
            _addStuffButton.IsOtherMenuOpen = true;
            _frameLayout.Enabled = false;
            _adjustmentLayout.Enabled = false;
            _backgroundLayout.Enabled = false;
            _menuController.ShowMenuForViewState(MenuViewState.TemplateMenu);
        }

        private void OpenBackground(object sender, EventArgs e) {
            if (_addStuffButton.IsMenuButtonsOpen) {
                return;
            }
            _addStuffButton.IsOtherMenuOpen = true;
            _frameLayout.Enabled = false;
            _adjustmentLayout.Enabled = false;
            _templateLayout.Enabled = false;
            _menuController.ShowMenuForViewState(MenuViewState.CollageBackground);
        }

        private void OpenFrames(object sender, EventArgs e) {
            if (_addStuffButton.IsMenuButtonsOpen) {
                return;
            }
            _addStuffButton.IsOtherMenuOpen = true;
            _templateLayout.Enabled = false;
            _adjustmentLayout.Enabled = false;
            _backgroundLayout.Enabled = false;
            _menuController.ShowMenuForViewState(MenuViewState.FrameMenu);
        }

        /// <summary>
        /// Follows the same pattern for adjustments. The disabled entries last only for this view,
        /// because BottomMenuController builds a new DefaultBottomMenuView whenever the default
        /// menu is shown again.
        /// </summary>
        private void OpenAdjustments(object sender, EventArgs e) {
            if (_addStuffButton.IsMenuButtonsOpen) {
                return;
            }
            _addStuffButton.IsOtherMenuOpen = true;
            _frameLayout.Enabled = false;
            _templateLayout.Enabled = false;
            _backgroundLayout.Enabled = false;
            _menuController.ShowMenuForViewState(MenuViewState.AdjustmenstMenu);
        }
    }
}
