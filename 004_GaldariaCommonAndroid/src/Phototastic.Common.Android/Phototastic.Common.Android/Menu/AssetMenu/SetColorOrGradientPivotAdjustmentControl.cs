using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Views;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Controls;

namespace Phototastic.Common.Menu.AssetMenu
{
    /// <summary>
    /// The app's colours and gradients to pick one from (e.g. to fill an empty tile). Shown in a dialog rather
    /// than by the bottom menu, so it needs no collage controller.
    /// </summary>
    public class SetColorOrGradientPivotAdjustmentControl : AdjustmentControlBase
    {
        private const int NumberOfRows = 2;

        private readonly Action<AssetModel> _setColorAction;
        private readonly bool _showNoColorOption;

        /// <param name="showNoColorOption">Offer "no colour" first in each block, for things that may have none.</param>
        public SetColorOrGradientPivotAdjustmentControl(Action<AssetModel> setColorAction, bool showNoColorOption)
            : base(null)
        {
            _setColorAction = setColorAction;
            _showNoColorOption = showNoColorOption;
        }

        public override View GetView()
        {
            var containers = _showNoColorOption
                ? Assets.ColorsWithNull.Concat(Assets.GradientsWithNull)
                : Assets.Colors.Concat(Assets.Gradients);

            var colorAndGradientView = new ColorAndGradientView(new ObservableCollection<IAssetContainer>(containers), _setColorAction, NumberOfRows);
            return colorAndGradientView.GetView();
        }
    }
}
