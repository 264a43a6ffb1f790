/*
 * Menu panel for styling the collage controller's selected text: three alignment buttons, a bold
 * toggle, and sliders for line spacing and opacity. GetView inflates the layout, assigns every
 * button and slider field, hooks up the handlers and seeds the sliders from the current text. Each
 * handler writes straight into the TextShape fetched fresh through Text, so edits land on whatever
 * text is selected at that moment. Button highlighting is done with color filters.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Phototastic.Common.Android;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Controls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.Fonts
{
    public class TextOptionsControl : AdjustmentControlBase, ILoggable
    {
        private readonly CollageController _collageController;
        private LinearLayout _boldButtonLayout;
        private ImageButton _boldButton;
        private ImageButton _alignLeftButton;
        private ImageButton _alignRightButton;
        private ImageButton _alignCenterButton;
        /// <summary>
        /// Tracks only the bold button's tint and starts false. The real weight is toggled
        /// separately from Text.FontWeight.
        /// </summary>
        private bool _isBold;
        private TextWithProgressCustomView _spacingAdjustmentLayout;
        private TextWithProgressCustomView _opacityAdjustmentLayout;

        /// <summary>
        /// Fetched on every use, so it always reflects the controller's current selection.
        /// </summary>
        private TextShape Text => _collageController.SelectedText;

        public TextOptionsControl(CollageController collageController)
            : base(collageController)
        {
            _collageController = collageController;
        }

        public override View GetView()
        {
            View mView = LayoutInflater.Inflate(Resource.Layout.Menu_TextOptionsControl, null);

            _alignLeftButton = mView.FindImageButton(Resource.Id.alignLeftButton);
            _alignLeftButton.Click += (sender, args) =>
            {
                SetBackGround(TextAlignment.Left);
            };
            _alignCenterButton = mView.FindImageButton(Resource.Id.alignCenterButton);
            _alignCenterButton.Click += (sender, args) =>
            {
                SetBackGround(TextAlignment.Center);
            };
            _alignRightButton = mView.FindImageButton(Resource.Id.alignRightButton);
            _alignRightButton.Click += (sender, args) =>
            {
                SetBackGround(TextAlignment.Right);
            };
            _boldButtonLayout = mView.FindViewById<LinearLayout>(Resource.Id.BoldImageLayout);
            _boldButton = mView.FindImageButton(Resource.Id.BoldImageButton);

            // The surrounding layout and the button both call Bold_Click, so a tap on either one
            // toggles bold.
            _boldButtonLayout.Click += Bold_Click;
            _boldButton.Click += Bold_Click;

            _spacingAdjustmentLayout = mView.FindViewById<TextWithProgressCustomView>(Resource.Id.SpacingAdjustment);
            _opacityAdjustmentLayout = mView.FindViewById<TextWithProgressCustomView>(Resource.Id.OpacityAdjustment);

            _spacingAdjustmentLayout.OnProgressChanged = OnProgressChangedSpacing;
            // Sliders work in percent. A ratio of 1.2 shows as 120, and the cast truncates, so
            // 0.555 becomes 55.
            _spacingAdjustmentLayout.Progress = (int)(Text.LineSpacingRatio * 100);

            _opacityAdjustmentLayout.OnProgressChanged = OnProgressChangedOpacity;
            _opacityAdjustmentLayout.Progress = (int)(Text.Opacity * 100);

            return mView;
        }

        /// <summary>
        /// Inverse of the seeding in GetView: progress 120 becomes a ratio of 1.2.
        /// </summary>
        private void OnProgressChangedSpacing(int progress)
        {
            Text.LineSpacingRatio = progress / 100f;
        }

        private void OnProgressChangedOpacity(int progress)
        {
            Text.Opacity = progress / 100f;
        }

        /// <summary>
        /// Sets the alignment, tints the chosen button white and the other two dark. Any value
        /// outside the three cases throws.
        /// </summary>
        private void SetBackGround(TextAlignment alignment)
        {
            switch (alignment)
            {
                case TextAlignment.Left:
                    Text.TextAlignment = TextAlignment.Left;
                    _alignLeftButton.SetWhiteColorFilter();
                    _alignRightButton.SetDarkBackgroundColorFilter();
                    _alignCenterButton.SetDarkBackgroundColorFilter();
                    break;
                case TextAlignment.Right:
                    Text.TextAlignment = TextAlignment.Right;
                    _alignRightButton.SetWhiteColorFilter();
                    _alignLeftButton.SetDarkBackgroundColorFilter();
                    _alignCenterButton.SetDarkBackgroundColorFilter();
                    break;
                case TextAlignment.Center:
                    Text.TextAlignment = TextAlignment.Center;
                    _alignCenterButton.SetWhiteColorFilter();
                    _alignLeftButton.SetDarkBackgroundColorFilter();
                    _alignRightButton.SetDarkBackgroundColorFilter();
                    break;
                default:
                    throw new Java.Lang.IllegalArgumentException("Alignment is invalid");
            }
        }

        /// <summary>
        /// The tint is grey (149,155,172) when off and white when on. The weight flips on its own
        /// value: 400 or below becomes 800, and anything above 400, such as 800, drops back to 400.
        /// </summary>
        private void Bold_Click(object sender, EventArgs e)
        {
            _isBold = !_isBold;

            if (!_isBold)
            {
                _boldButton.SetColorFilter(Color.Argb(255, 149, 155, 172));
            }
            else
            {
                _boldButton.SetColorFilter(Color.Argb(255, 255, 255, 255));
            }

            Text.FontWeight = Text.FontWeight > 400 ? 400 : 800;
        }
    }
}
