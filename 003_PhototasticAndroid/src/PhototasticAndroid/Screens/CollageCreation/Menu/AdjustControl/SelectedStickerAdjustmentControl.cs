/*
 * Builds the sticker adjustment panel: an opacity seek bar combined with a color and gradient
 * picker. Moving the bar writes the converted value to the selected overlay's opacity. Picking a
 * color tints the selected sticker's effects control with the brush of the chosen asset.
 */
#nullable disable
using Android.App;
using Android.Views;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Controls;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Extensions;
using Skia;
using System.Collections.ObjectModel;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common.Resources;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class SelectedStickerAdjustmentControl : AdjustmentControlBase
    {
        protected TextWithProgressCustomView _seek;
        /// <summary>
        /// Built with the progress range 0 to 100 and the opacity range 0.5 to 1. It is used in
        /// both directions: AToB writes the bar to the overlay, and BToA reads the overlay back
        /// into the bar.
        /// </summary>
        readonly DoubleRangeToRangeConverter _progressToOpacityConverter = new DoubleRangeToRangeConverter(0, 100, 0.5, 1);

        public SelectedStickerAdjustmentControl(PhototasticAndroid.Screens.CollageCreation.CollageController collageController) : base(collageController)
        {
        }

        public override View GetView()
        {
            _seek = new TextWithProgressCustomView(Application.Context)
            {
                OnProgressChanged = OnSeekBarProgressChange
            };
            _seek.TextView.Text = AppResources.Opacity;
            // This must run after _seek is created, because UpdateSeekbar sets its Progress from
            // the selected overlay's current opacity; with no overlay, the bar keeps its default.
            UpdateSeekbar();
            var colors = new ObservableCollection<IAssetContainer>(this.Assets.Colors);
            var x = new ColorAndGradientWithSeekBar(colors, SetStickerColor, _seek, 2);
            return x.GetView();
        }

        private async void SetStickerColor(AssetModel assetModel)
        {
            // The direct cast expects an SkEffectsControl. With no selected sticker, the
            // null-conditional yields null and nothing is tinted.
            var effectsControl = (SkEffectsControl)CollageController.SelectedSticker?.EffectsControl;
            if (effectsControl != null)
            {
                var brushProvider = await assetModel.GetFullSizeBrushProvider(CollageController.CollageState);
                // The provider is converted with "as", so a brush that is not a
                // SerializableSolidColorBrush reaches SetTint as null.
                effectsControl.SetTint(brushProvider as SerializableSolidColorBrush);
            }
        }

        void OnSeekBarProgressChange(int progress)
        {
            if (CollageController.SelectedOverlay != null)
                CollageController.SelectedOverlay.Opacity = (float)_progressToOpacityConverter.ConvertAToB(progress);
        }

        void UpdateSeekbar()
        {
            if (CollageController.SelectedOverlay == null)
                return;
            var o = CollageController.SelectedOverlay.Opacity;
            _seek.Progress = (int)_progressToOpacityConverter.ConvertBToA(o);
        }
    }
}
