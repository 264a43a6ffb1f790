/*
 * Loads a downloaded design package as the current collage. The package is downloaded into the
 * cache, extracted to a temporary folder, and its collage file is deserialized, registered, cloned
 * and saved as a new collage. The clone then becomes both the selected template and the current
 * collage, and the app navigates to collage creation. Loading also stores the design id and pack
 * name on CommonAppEnvironment.Current, which AppAnalytics later reads for subscription events.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;
using Phototastic.Common.Resources;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.StorageFolders;

namespace Phototastic.Common.Extensions
{
    public static class DesignAssetExtension
    {
        /// <summary>
        /// Captured once when the class is first used, so later code here uses that same
        /// environment instance.
        /// </summary>
        private static readonly CommonAppEnvironment Environment = CommonAppEnvironment.Current;

        /// <summary>
        /// If the download or extraction gives no folder, the method returns without navigating or
        /// showing an error here. Any exception logs a FancyCollageLoaded failure with the asset's
        /// download URL and shows a loading error message.
        /// </summary>
        public static async Task LoadNewCollageState(this DesignAsset designAsset,
            string selectedAssetContainerName)
        {
            try
            {

                var tempFolder = await designAsset.GetTempCollageFolder();

                if (tempFolder != null)
                {
                    // Picks the first file whose name GlobalConstants.IsCollageFile accepts. If
                    // none matches, SetTemplate gets null and throws, which leads to the error
                    // path below.
                    var tempCollageFile = (await tempFolder.GetFilesAsync())
                        .FirstOrDefault(x => GlobalConstants.IsCollageFile(x.Name));
                    
                    await SetTemplate(tempCollageFile, selectedAssetContainerName, designAsset.Id);

                    await tempFolder.DeleteAsync();

                    Environment
                        .NavigationService
                        .NavigateTo(NavigationPageType.CollageCreation);
                }
            }
            catch (Exception)
            {
                CommonAppEnvironment.Current
                    .Analytics
                    .LogFail(
                        EventType.FancyCollageLoaded,
                        designAsset.AssetDownloadUrl);
                await Environment
                    .UserMessageService
                    .ShowErrorMessage(AppResources.SorryProblemLoadingDesign);
            }
        }

        /// <summary>
        /// Returns null when the download fails; otherwise returns the folder the downloaded zip
        /// was extracted into.
        /// </summary>
        public static async Task<IFolder> GetTempCollageFolder(this DesignAsset designAsset)
        {
            var collageFile = await designAsset.DownloadIntoCacheFile();
            if (collageFile == null)
            {
                return null;
            }
            
            var tempFolder = await PackCreator.ZipUtils.ExtractToTempFolder(collageFile);
            return tempFolder;
        }

        /// <summary>
        /// Deserializes the collage state from the file with protobuf and makes a clone of it. The
        /// clone is saved as a new collage under the store's base folder, then installed as the
        /// selected template and as the current collage.
        /// </summary>
        public static async Task SetTemplate(IFile file, string designAssetContainerName, int designId)
        {
            var deserializer = new ProtobufSerializer();
            var bytes = await file.ReadAllBytes();
            var collageState = deserializer.Deserialize<CollageState>(bytes);
            // Clearing these references lets the serializer and the byte array be collected before
            // the clone and save that follow.
            deserializer = null;
            bytes = null;

            // Maps the state's key to the directory holding the extracted file, unregistering the
            // key first so any earlier mapping for it is replaced.
            FolderRegistry.Current.UnRegister(collageState.Key);
            FolderRegistry.Current.Register(collageState.Key,
                System.IO.Path.GetDirectoryName(file.Path));

            collageState = collageState.Clone();

            CommonAppEnvironment.Current.DesignId = designId;
            CommonAppEnvironment.Current.PackName = designAssetContainerName;

            await collageState.SaveAsNew(CommonAppEnvironment.Current.AppState.CollageStoreBaseFolder);

            CommonAppEnvironment.Current.AppState.SelectedCollageTemplate.SetSelectedTemplate(
                new CollageStateTemplate {
                    CollageState = collageState,
                    SourceAssetContainerName = designAssetContainerName,
                    DesignSourceFileName = file.Path
                });
            CommonAppEnvironment.Current.AppState.CurrentCollage = collageState;
        }

        /// <summary>
        /// True only for a locked design when no subscription is active.
        /// </summary>
        public static bool ShowPremiumIcon(this DesignAsset designAsset)
        {
            return designAsset.IsLocked && !CommonAppEnvironment.Current.PurchaseHelper.IsSubscriptionActive;
        }
    }
}
