/*
 * Edits either the fill colour or the outline of the selected text. Two tappable layouts switch
 * between the modes, dimming the icon of the mode that is not active. The outline width slider is
 * enabled only in outline mode. Colour and gradient picks go through SetColor, which uses the mode
 * flag to choose which brush to set. Every GetView call inflates a new layout and starts again in
 * fill mode.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using PhototasticAndroid.Controls;
using Phototastic.Common.Environment;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    
    public class TextColourAdjustmentControl : AdjustmentControlBase
    {
        #region ### Privates ###

        /// <summary>
        /// True means fill colour mode and false means outline mode; SetColor reads it to choose
        /// the target brush.
        /// </summary>
        private bool _isTextColorSelected;
        private LinearLayout _textColorLayout;
        private LinearLayout _textOutlineLayout;
        private ImageView _textColorImageView;
        private ImageView _textOutlineImageView;
        private TextWithProgressCustomView _seekbarLayout;

        #endregion
        #region ### Construction ###

        public TextColourAdjustmentControl(CollageController collageController)
            : base(collageController)
        {
        }

        #endregion
        #region ### Create View ###

        
        public override View GetView()
        {
            var view = (ViewGroup)LayoutInflater.Inflate(Resource.Layout.TextFontColorControlLayout, null, true);

            _textColorLayout = view.FindViewById<LinearLayout>(Resource.Id.textColorLinearLayout);
            // Removing before adding keeps at most one subscription of this handler on the layout.
            _textColorLayout.Click -= TextColorLayout_Click;
            _textColorLayout.Click += TextColorLayout_Click;

            _textOutlineLayout = view.FindViewById<LinearLayout>(Resource.Id.textOutlineLinearLayout);
            _textOutlineLayout.Click -= TextOutlineLayout_Click;
            _textOutlineLayout.Click += TextOutlineLayout_Click;

            _textColorImageView = view.FindViewById<ImageView>(Resource.Id.textColorImageView);
            _textOutlineImageView = view.FindViewById<ImageView>(Resource.Id.textOutlineImageView);
            // Starts with the fill icon as the active one and the outline icon dimmed.
            _textOutlineImageView.ToggleAlpha(false);

            _isTextColorSelected = true;

            _seekbarLayout = view.FindViewById<TextWithProgressCustomView>(Resource.Id.textOutlineSizeSelectionControlLayout);
            // Disabled until outline mode is chosen, since the width applies only to the outline.
            _seekbarLayout.SetEnableState(false);

            // With no text selected, the slider gets no handler and keeps its default position.
            if (CollageController.SelectedText != null)
            {
                // A stroke ratio of 0.25 shows as slider position 25.
                _seekbarLayout.Progress = (int)(CollageController.SelectedText.StrokeWidthRatio * 100);
                _seekbarLayout.OnProgressChanged += Seek_ProgressChanged;
            }

            var controlsLayout = (LinearLayout)view.FindViewById(Resource.Id.adjustControlLayout);
            // The picker shows the colours first and then the gradients, each with its null entry.
            var sourceCollection = new ObservableCollection<Phototastic.Common.ProductAssets.IAssetContainer>(Assets.ColorsWithNull.Concat(Assets.GradientsWithNull));
            var colorControlView = new ColorAndGradientView(sourceCollection, SetColor, 2);

            controlsLayout.AddView(colorControlView.GetView());
            return view;
        }

        private void TextOutlineLayout_Click(object sender, System.EventArgs e)
        {
            _isTextColorSelected = false;

            _textColorImageView.ToggleAlpha(false);
            _textOutlineImageView.ToggleAlpha(true);

            _seekbarLayout.SetEnableState(true);
        }

        private void TextColorLayout_Click(object sender, System.EventArgs e)
        {
            _isTextColorSelected = true;

            _textColorImageView.ToggleAlpha(true);
            _textOutlineImageView.ToggleAlpha(false);

            _seekbarLayout.SetEnableState(false);
        }

        #endregion
        #region ### Events ###

        public async void SetColor(Galdaria.Common.Portable.InAppStore.Assets.AssetModel assetModel)
        {
            // The brush is resolved before the selection is checked, and it may be null, as the
            // check below allows.
            var brush = await assetModel.GetFullSizeBrushProvider(CollageController.CollageState);

            if (_isTextColorSelected)
            {
                if (CollageController.SelectedText != null)
                    CollageController.SelectedText.ForegroundBrush = brush;
            }
            else
            {
                if (CollageController.SelectedText != null)
                    CollageController.SelectedText.StrokeBrush = brush;

                // A non-null outline colour on text whose width is under 0.01 (for example 0)
                // raises the width to 0.3, so the new outline has a non-zero width.
                if (brush != null && CollageController.SelectedText != null && CollageController.SelectedText.StrokeWidthRatio < 0.01f)
                {
                    CollageController.SelectedText.StrokeWidthRatio = 0.3f;
                }

                Phototastic.Common.Environment.CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint();
            }
        }

        private void Seek_ProgressChanged(int progress)
        {
            // Has no null check on the selected text; the handler is attached only when text was
            // selected at the time GetView ran.
            CollageController.SelectedText.StrokeWidthRatio = progress / 100f;
            CommonAppEnvironment.Current.AppState.UndoRedoChain.AddDelayedCheckPoint();
        }

        #endregion

       
    }
}
