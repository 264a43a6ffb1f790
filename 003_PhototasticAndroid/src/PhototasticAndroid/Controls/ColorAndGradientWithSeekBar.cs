/*
 * Stacks a given seek bar on top of the swatch list from ColorAndGradientView in a vertical
 * layout.
 */
using System;
using System.Collections.ObjectModel;
using Android.App;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common.Android.Controls;
using Phototastic.Common.ProductAssets;

namespace PhototasticAndroid.Controls
{
    /// <summary>
    /// A seek bar (e.g. stroke width or opacity) above the colour and gradient swatches.
    /// </summary>
    public class ColorAndGradientWithSeekBar
    {
        private readonly ColorAndGradientView _colorAndGradientView;
        private readonly TextWithProgressCustomView _seekBar;

        public ColorAndGradientWithSeekBar(ObservableCollection<IAssetContainer> assetContainers, Action<AssetModel> selectedAssetChanged,
            TextWithProgressCustomView seekBar, int numberOfRows = 2)
        {
            _colorAndGradientView = new ColorAndGradientView(assetContainers, selectedAssetChanged, numberOfRows);
            _seekBar = seekBar;
        }

        public View GetView()
        {
            var layout = new LinearLayout(Application.Context) { Orientation = Orientation.Vertical };

            (_seekBar.Parent as ViewGroup)?.RemoveView(_seekBar);
            // The line above first detaches the seek bar from any earlier layout, as an Android
            // view can have only one parent, so GetView can be called more than once.
            layout.AddView(_seekBar, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            // Height 0 with weight 1 makes the swatches fill the height left under the seek bar.
            layout.AddView(_colorAndGradientView.GetView(), new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1f));

            return layout;
        }
    }
}
