/*
 * Shows design packs from the shared fancy assets and applies a tapped design to the current
 * collage. Set drives the flow: it drops non-design and too-early taps and sends premium designs
 * to the subscription page. Otherwise it loads the collage state from a temporary folder, stores
 * it as a new collage and as the selected template, applies it to the shape, deletes the folder
 * and records an undo checkpoint. One stopwatch, shared across taps, enforces the WaitDelay gap
 * between applied designs and the minimum busy time.
 */
#nullable disable
using Android.App;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.Environment;
using Phototastic.Common.Extensions;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.StorageFolders;
using static Phototastic.Common.GlobalConstants;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class SimilarFancyCollageAdjustmentControl : AssetContainerControlBase
    {
        private PhototasticAndroid.Screens.CollageCreation.CollageController _collageController;
        private readonly System.Diagnostics.Stopwatch _lastTemplateSetStopwatch = new System.Diagnostics.Stopwatch();
        private const int WaitDelay = 1000; //ms

        private static CommonAppEnvironment Environment => CommonAppEnvironment.Current;

        /// <summary>
        /// The starting index is looked up by name in the static list. When no container has that
        /// name, FirstOrDefault yields null and IndexOf returns -1, unless the list holds a null
        /// entry.
        /// </summary>
        public SimilarFancyCollageAdjustmentControl(PhototasticAndroid.Screens.CollageCreation.CollageController collageController, string containerName) : base(collageController, assetContainerViewModels.IndexOf(assetContainerViewModels.FirstOrDefault(x => x.Name == containerName)), false)
        {
            _collageController = collageController;
            // Because the stopwatch starts here, taps within WaitDelay milliseconds of
            // construction are ignored too.
            _lastTemplateSetStopwatch.Start();
        }

        protected override Android.Views.View GetSelectedContainerView(int position)
        {
            var model = AssetContainers[position] as FancyAssetContainerViewModel;
            if (model == null || !model.Designs.Any())
            {
                return null;
            }

            var recyclerView = new RecyclerView(Android.App.Application.Context);
            recyclerView.SetAssetRecyclerView();
            var fancyCollageAdapter = new FancyCollageAdapter(recyclerView, model, Set);
            recyclerView.SetAdapter(fancyCollageAdapter);
            return recyclerView;
        }

        public override void ReplaceAssetContainers()
        {
            var fancyAssets = Phototastic.Common.Environment.CommonAppEnvironment.Current.FancyAssets;
            var fancyAssetContainerViewModels = fancyAssets.AssetContainers;
            ReplaceAssetContainers(fancyAssetContainerViewModels);
        }

        private async void Set(FancyAssetContainerViewModel assetContainerViewModel, AssetModel assetModel)
        {
            string imageUrl = null;
            try
            {
                // Non-design assets and taps less than WaitDelay ms after the last applied design
                // are dropped. The finally block still runs for these returns and sets IsBusy to
                // false.
                if (assetModel is not DesignAsset designAsset ||
                this._lastTemplateSetStopwatch.ElapsedMilliseconds < WaitDelay)
                    return;

                // A premium design is not applied. Its id and pack name are stored in the
                // environment and logged, then the subscription page opens.
                if (designAsset.ShowPremiumIcon())
                {
                    var purchaseProductPage = new PurchaseProductPageArguments(PurchaseProductOriginPage.DESIGNS);
                    var countryName = CommonAppEnvironment.Current.ApplicationServices.GetCountryName();
                    CommonAppEnvironment.Current.DesignId = designAsset.Id;
                    CommonAppEnvironment.Current.PackName = assetContainerViewModel.Name;
                    CommonAppEnvironment.Current.Analytics.LogSubscriptionDesignDetails(countryName, designAsset.Id, assetContainerViewModel.Name);
                    CommonAppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.COLLAGE_SUBSCRIPTION, purchaseProductPage);
                    return;
                }

                // Restarting the stopwatch here times both the debounce gap and the minimum busy
                // period from the moment this design starts loading.
                this._lastTemplateSetStopwatch.Restart();
                _collageController.IsBusy = true;

                imageUrl = designAsset.FullSizeImageUrl;
                var folder = await DesignAssetExtension.GetTempCollageFolder(designAsset);
                if (folder is null)
                {
                    return;
                }

                var collageFile = (await folder.GetFilesAsync())
                    .FirstOrDefault(x => IsCollageFile(x.Name));

                var state = await GetCollageState(collageFile);
                await SetTemplate(state, assetContainerViewModel.Name, designAsset.Id);
                await _collageController.CollageShape.ApplyNewState(state, 400, false);
                // The folder is deleted only after the state has been saved and applied; an
                // exception earlier skips this line and leaves the folder.
                await folder.DeleteAsync();

                AppState.UndoRedoChain.AddCheckPoint("Set");
                // Pads the busy period to at least WaitDelay. If loading took 300 ms, the task
                // waits 700 ms more; after 1500 ms, Math.Max clamps the wait to 0.
                await Task.Delay(Math.Max(0, WaitDelay - (int)this._lastTemplateSetStopwatch.ElapsedMilliseconds));
                CommonAppEnvironment.Current.Analytics.LogSuccess(EventType.COLLAGE_SET_TAP);
            }
            catch (Exception ex)
            {
                await Phototastic.Common.Environment.CommonAppEnvironment.Current.UserMessageService.ShowErrorMessage("Sorry, couldn't load this design :(");
                // imageUrl is still null here when the exception happened before the design's URL
                // was read.
                CommonAppEnvironment.Current.Analytics.LogFail(EventType.COLLAGE_SET_TAP, imageUrl);
            }
            finally
            {
                _collageController.IsBusy = false;
            }
        }

        private async Task SetTemplate(Phototastic.Common.CollageModel.CollageState.Collage.CollageState state, string designAssetContainerName, int designId)
        {
            Phototastic.Common.Environment.CommonAppEnvironment.Current.DesignId = designId;
            Phototastic.Common.Environment.CommonAppEnvironment.Current.PackName = designAssetContainerName;
            // The state is saved into the collage store as a new collage before being marked, with
            // its pack name, as the selected template.
            await state.SaveAsNew(Phototastic.Common.Environment.CommonAppEnvironment.Current.AppState.CollageStoreBaseFolder);
            AppState.SelectedCollageTemplate.SetSelectedTemplate(new Phototastic.Common.CollageStore.Templates.CollageStateTemplate() { CollageState = state, SourceAssetContainerName = designAssetContainerName });
        }

        private static async Task<Phototastic.Common.CollageModel.CollageState.Collage.CollageState> GetCollageState(PCLStorage.IFile file)
        {
            // Deserializes the protobuf bytes, then unregisters and re-registers the state's key,
            // so the key points at this file's folder even if it was registered before.
            var state = new ProtobufSerializer().Deserialize<Phototastic.Common.CollageModel.CollageState.Collage.CollageState>(await file.ReadAllBytes());
            var path = Path.GetDirectoryName(file.Path);
            FolderRegistry.Current.UnRegister(state.Key);
            FolderRegistry.Current.Register(state.Key, path);
            return state;
        }
        /// <summary>
        /// Static, so the base constructor call can read it before any instance field exists; it is
        /// loaded once from the fancy assets for the type.
        /// </summary>
        static ObservableCollection<FancyAssetContainerViewModel> assetContainerViewModels = Environment.FancyAssets.AssetContainers;
    }
}
