using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Helpers;
using PhototasticAndroid.Environment;

namespace PhototasticAndroid.Screens.CollageCreation.Menu
{
    /// <summary>
    /// The "+" button of the default bottom menu: opens a flyout above it to add a photo, a text or a sticker.
    /// It stays shut while the default menu has opened one of its sub menus.
    /// </summary>
    public class AddButtonWithOptions
    {
        private const int OptionPaddingInDp = 16;

        private readonly Context _context;
        private readonly CollageController _collageController;
        private ImageView _menuButton;
        private PopupWindow _flyout;

        public AddButtonWithOptions(Context context, CollageController collageController)
        {
            _context = context ?? global::Android.App.Application.Context;
            _collageController = collageController;
        }

        public bool IsMenuButtonsOpen => _flyout?.IsShowing ?? false;

        /// <summary>
        /// A sub menu of the default menu is open: the flyout does not open then.
        /// </summary>
        public bool IsOtherMenuOpen { get; set; }

        /// <summary>
        /// The "+" view of the (newly built) default menu.
        /// </summary>
        public void SetMenuButton(ImageView menuButton)
        {
            // each built default menu keeps its own "+": the menu is built again without being shown when it is already on screen
            _menuButton = menuButton;
            if (_menuButton != null)
            {
                _menuButton.Click -= MenuButton_Click;
                _menuButton.Click += MenuButton_Click;
            }
        }

        public void ToggleMenu()
        {
            if (IsMenuButtonsOpen)
            {
                _flyout.Dismiss();
                return;
            }

            if (IsOtherMenuOpen || _menuButton == null)
                return;

            var flyoutView = _flyout?.ContentView ?? CreateFlyoutView();
            var unspecified = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            flyoutView.Measure(unspecified, unspecified);

            if (_flyout == null)
                _flyout = new PopupWindow(flyoutView, flyoutView.MeasuredWidth, flyoutView.MeasuredHeight);

            // centered above the button
            var location = new int[2];
            _menuButton.GetLocationInWindow(location);
            var x = location[0] + (_menuButton.Width - flyoutView.MeasuredWidth) / 2;
            var y = _menuButton.RootView.Height - location[1];
            _flyout.ShowAtLocation(_menuButton, GravityFlags.Bottom | GravityFlags.Left, Math.Max(0, x), y);
        }

        private void MenuButton_Click(object sender, EventArgs e)
        {
            _menuButton = sender as ImageView ?? _menuButton;
            ToggleMenu();
        }

        private View CreateFlyoutView()
        {
            var layout = new LinearLayout(_context) { Orientation = Orientation.Vertical };
            layout.SetBackgroundColor(AndroidHelper.GetColor(Resource.Color.primaryDarkColor));

            AddOption(layout, Resource.String.home_choose_photos,
                () => _collageController.ImageAquiringService.AquirePhotosFromMediaLibraryAsync());
            AddOption(layout, Resource.String.text_color_caption,
                () => _collageController.AddOrEditText());
            AddOption(layout, Resource.String.StickerAdd, () =>
            {
                _collageController.Menu.ShowMenuForViewState(MenuViewState.AddStickerMenu);
                return System.Threading.Tasks.Task.CompletedTask;
            });

            return layout;
        }

        private void AddOption(LinearLayout layout, int textId, Func<System.Threading.Tasks.Task> action)
        {
            var padding = DisplayUnitsHelper.DpToIntPixels(OptionPaddingInDp);
            var option = new TextView(_context) { Text = _context.Resources.GetString(textId) };
            option.SetTextColor(Color.White);
            option.SetPadding(padding, padding, padding, padding);
            option.Click += async (sender, e) =>
            {
                _flyout?.Dismiss();
                try
                {
                    await action();
                }
                catch (Exception ex)
                {
                    Dbg.BreakAndLog(ex, nameof(AddButtonWithOptions));
                }
            };
            layout.AddView(option, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
        }
    }
}
