/*
 * Builds the colour and gradient container lists from the in-app store's installed products, on
 * demand. Each public list getter first runs LoadInstalledAssetContainers, which reads only the
 * products past the count already loaded. The observable collections therefore only grow and are
 * never cleared or rebuilt. Each new container becomes a view model that the plain lists take by
 * asset type, and that NoContentAssetAdder receives together with this instance.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Phototastic.Common.ProductAssets
{
    /// <summary>
    /// The assets that come with the installed product packs. The colour and gradient containers are offered
    /// as they are and, in the *WithNull lists, with a "no colour" choice in front (see <see cref="NoContentAssetAdder"/>).
    /// </summary>
    public class AppAssets
    {
        private readonly IInAppStore _inAppStore;
        private readonly ObservableCollection<AssetContainerViewModel> _colors = new ObservableCollection<AssetContainerViewModel>();
        private readonly ObservableCollection<AssetContainerViewModel> _gradients = new ObservableCollection<AssetContainerViewModel>();
        private readonly ObservableCollection<AssetContainerViewModel> _colorsWithNull = new ObservableCollection<AssetContainerViewModel>();
        private readonly ObservableCollection<AssetContainerViewModel> _gradientsWithNull = new ObservableCollection<AssetContainerViewModel>();
        /// <summary>
        /// Count of store products already read; entries past it in the installed list are treated
        /// as new.
        /// </summary>
        private int _numLoadedProducts;

        public ObservableCollection<AssetContainerViewModel> Colors
        {
            get
            {
                LoadInstalledAssetContainers();
                return _colors;
            }
        }

        public ObservableCollection<AssetContainerViewModel> Gradients
        {
            get
            {
                LoadInstalledAssetContainers();
                return _gradients;
            }
        }

        public ObservableCollection<AssetContainerViewModel> ColorsWithNull
        {
            get
            {
                LoadInstalledAssetContainers();
                return _colorsWithNull;
            }
        }

        public ObservableCollection<AssetContainerViewModel> GradientsWithNull
        {
            get
            {
                LoadInstalledAssetContainers();
                return _gradientsWithNull;
            }
        }

        public AppAssets(IInAppStore inAppStore)
        {
            _inAppStore = inAppStore;
        }

        /// <summary>
        /// Takes in the asset containers of the products installed since the last call.
        /// </summary>
        private void LoadInstalledAssetContainers()
        {
            var products = _inAppStore?.InstalledProducts;
            if (products == null || products.Count == _numLoadedProducts) return;

            // Example: with 3 products loaded and the store now listing 5, Skip(3) yields the last
            // 2.
            var newProducts = products.Skip(_numLoadedProducts).ToList();
            // Set before the loop, so a list getter read during the loop returns at once instead
            // of loading again.
            _numLoadedProducts = products.Count;

            // Failed or container-less products still count as loaded, so they are not retried;
            // the OrderingKey sort covers this batch only, which lands after earlier batches.
            var containers = newProducts
                .Where(p => p.LoadedSuccessfully && p.Product?.AssetContainers != null)
                .SelectMany(p => p.Product.AssetContainers)
                .OrderBy(c => c.OrderingKey);
            foreach (var container in containers)
            {
                var vm = new AssetContainerViewModel(container);
                // A container with no displayed assets, or of any other type, joins neither plain
                // list.
                if (vm.DisplayedAssets.Count > 0 && vm.AssetType == AssetType.BWColor) _colors.Add(vm);
                if (vm.DisplayedAssets.Count > 0 && vm.AssetType == AssetType.BWGradient) _gradients.Add(vm);
                NoContentAssetAdder.AddNoContentAssets(vm, this);
            }
        }
    }
}
