/*
 * Sets the background of the selected text element from the chosen asset. A server image with a
 * download URL is downloaded into a new collage file and copied locally. Its bitmap is then
 * analysed as a nine-patch and applied together with its brush. A brush provider asset is applied
 * directly, and any other selection clears the background. After the switch, each path adds an
 * undo checkpoint, even when a download failed and the error was only reported. With no text
 * selected, nothing happens.
 */
using System;
using Phototastic.Common.Environment;
using Phototastic.Common.ProductAssets;
using System.Collections.ObjectModel;
using System.Linq;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.InAppStore.Assets;
using System.IO;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.StorageFiles;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Profiling;
using PhototasticAndroid.Extensions;
using Phototastic.Common.Android.Collage.MenuControls;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class TextBackgroundAdjustmentControl : ServerAssetContainerControlBase
    {
        #region ### Privates ###

        private readonly CollageController _collageController;

        #endregion

        #region ### Construction ###

        public TextBackgroundAdjustmentControl(CollageController collageController) :
            base(collageController, AssetType.Text, 0)
        {
            _collageController = collageController;
        }

        #endregion

        #region ### Overriden methods ###

        public override void ReplaceAssetContainers()
        {
            ReplaceAssetContainers(Assets.TextStickers);
            // The background choices put the colour list first and then the gradient list, each
            // with its null entry.
            var source = new ObservableCollection<Phototastic.Common.ProductAssets.IAssetContainer>(Assets.ColorsWithNull.Concat(Assets.GradientsWithNull));
            AddFakeColorAssetContainers(0 ,source);
        }

        protected override async void OnSelectedAssetChanged(AssetModel assetModel)
        {
            // Returns before the switch, so no checkpoint is added when no text is selected.
            if (_collageController.SelectedText == null) return;

            switch (assetModel)
            {
                // A server image with a null URL does not match here and is tried against the
                // cases below.
                case ServerImageAsset serverImage when serverImage.AssetDownloadUrl != null:
                    var source = new Uri(serverImage.AssetDownloadUrl);
                    try
                    {
                        // Runs before the busy flag is set; a failure goes to the no-internet
                        // message, and the finally block still clears the flag.
                        await AppEnvironment.NetworkAvailabilityChecker.CheckNetworkAvailabilityAsync();
                        _collageController.IsBusy = true;

                        // The new file takes the last path segment of the URL as its name.
                        var file = await _collageController.CollageState.CreateNewFile(Path.GetFileName(serverImage.AssetDownloadUrl));
                        // The timing measure covers only the download itself.
                        using (new PerformanceTester("TextBackground"))
                        {
                            await file.DownloadSource(source);
                        }

                        // When no local provider comes back, nothing is applied, yet the selection
                        // is still logged and a checkpoint is still added.
                        var fileProvider = await _collageController.CollageState.CopyLocally(file);
                        if (fileProvider != null)
                        {
                            var brush = await fileProvider.GetBrushProvider();
                            // Only image brush providers can become a background here; other brush
                            // kinds are skipped without a message.
                            if (brush is IImageBrushProvider imageBrush)
                            {
                                // The bitmap stays alive until the background is set, because its
                                // nine-patch analysis is passed along with the brush.
                                using (var bitmap = await imageBrush.GetSKBitmap())
                                {
                                    var nine = new NinePatchImageHandler(bitmap).AnalyzeImage();
                                    await _collageController.SelectedText.SetBackgroundBrush(brush, nine);
                                }
                            }
                        }
                        // Logs the asset type and the name of the selected container, which may be
                        // null.
                        AppEnvironment.Analytics.LogAssetSelected(AssetType, SelectedAssetContainer?.Name);
                    }
                    catch (NetworkNotAvailableException)
                    {
                        await AppEnvironment.UserMessageService.ShowNoInternetAvailableMessage();
                    }
                    catch (Exception e)
                    {
                        AppEnvironment.Analytics.LogHandledException(e, "OnSelectedAssetChanged");
                        await AppEnvironment.UserMessageService.ShowException(e);
                    }
                    finally
                    {
                        // The busy flag is cleared on success, on a network failure and on any
                        // other exception.
                        _collageController.IsBusy = false;
                    }
                    break;
                case BrushProviderAsset brushProviderAsset:
                    // This path sets no busy flag and has no try block, so a failure is not caught
                    // here.
                    await _collageController.SelectedText.SetBackgroundBrush(await brushProviderAsset.GetFullSizeBrushProvider(_collageController.CollageState));
                    break;
                default:
                    // Passing null clears any background the text had.
                    await _collageController.SelectedText.SetBackgroundBrush(null);
                    break;
            }

            AppEnvironment.AppState.UndoRedoChain.AddCheckPoint();
        }

        #endregion
    }
}
