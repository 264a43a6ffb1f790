/*
 * Lists the grouped default font families as asset containers and, for the chosen container, shows
 * its fonts; picking a font sets the font family of the selected text. Both the container list and
 * the per-container view come from FontFamiliesGrouped, so their positions line up.
 */
using Android.App;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Galdaria.Common.Portable.InAppStore.Assets;
using static Phototastic10.Common.Views.CollageCreation.MenuViewModels.DefaultAndroidFontFamilies;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    internal class FontSelectionAdjustmentControl : AssetContainerControlBase
    {
        private List<AssetContainer> FontGroups => FontFamiliesGrouped;

        public FontSelectionAdjustmentControl(PhototasticAndroid.Screens.CollageCreation.CollageController collageController) : base(collageController, 0, true)
        {
        }

        protected override Android.Views.View GetSelectedContainerView(int position)
        {
            var k = new ChooseFontViewCreator(FontGroups[position], UpdateSelectedFontStyle);
            return k.GetView();
        }

        public override void ReplaceAssetContainers()
        {
            // Only the names are copied into fresh, empty AssetContainers. Position i in the base
            // list therefore maps back to FontGroups[i] in GetSelectedContainerView, and
            // reordering either side would open the wrong group.
            var strings = FontGroups.Select(f => f.Name).ToList();
            var viewModels = new ObservableCollection<Phototastic.Common.ProductAssets.IAssetContainer>();
            foreach (var str in strings)
            {
                viewModels.Add(new Phototastic.Common.ProductAssets.AssetContainerViewModel(new AssetContainer() { Name = str }));
            }
            ReplaceAssetContainers(viewModels);
        }

        void UpdateSelectedFontStyle(System.Tuple<string, Android.Graphics.Typeface> tuple)
        {
            // With no text selected, the pick is ignored. Only the name (Item1) is stored; the
            // typeface is not.
            if (CollageController.SelectedText != null)
            {
                CollageController.SelectedText.FontFamilyName = tuple.Item1;
            }
        }
    }
}
