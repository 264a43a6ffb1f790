/*
 * Holds the app-wide collage session: settings, recent collages, the selected template, the
 * pending photo folder and the collage being edited. The collage's file path can be persisted so
 * the collage can be reopened on a later start. Init must run before any member reads Settings,
 * RecentCollages or CollageStoreBaseFolder; it reopens the saved collage, if any, and then removes
 * unused collage folders. Assigning CurrentCollage restarts the undo/redo history, so each collage
 * swap begins a fresh chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Imaging;
using Phototastic.Common.RecentCollages;
using Phototastic.Common.Settings;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Storage.Implementation;
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Phototastic.Common.Environment
{
    public class AppState : ICurrentCollage
    {
        private readonly IKeyValueStore _smallValueStore;
        private readonly IKeyValueStore _protoStore;
        private CollageState _currentCollage;

        public IApplicationSettings Settings { get; private set; }

        public IFolder CollageStoreBaseFolder { get; private set; }

        public IFolder PendingCollageFolder { get; set; }

        public PendingCollageTemplateType PendingCollageTemplateMode { get; set; }

        public enum PendingCollageTemplateType
        {
            None,
            Ask
        }

        /// <summary>
        /// Small-value store entry, keyed "TombstonedCollageStateKey", holding the file path of the
        /// collage being edited; RememberCurrentCollagePath writes it and Init reads it back.
        /// </summary>
        private KeyValueStoreItem<string> PersistedCollageStateFileName { get; }
        #region RecentCollages
        public RecentCollagesStorage RecentCollagesStorage { get; private set; }

        public RecentCollagesModel RecentCollages => RecentCollagesStorage.RecentCollages;

        #endregion
        /// <summary>
        /// Setting a collage reseeds UndoRedoChain with it as the first checkpoint and discards the
        /// previous collage's history.
        /// </summary>
        public CollageState CurrentCollage
        {
            get
            {
                return _currentCollage;
            }
            set
            {
                _currentCollage = value;
                UndoRedoChain.Reset(_currentCollage);
            }
        }
        public SelectedCollageTemplate SelectedCollageTemplate { get; private set; }

        public UndoRedoChain UndoRedoChain { get; } = new UndoRedoChain();

        public AppState(IKeyValueStore smallValueStore, IKeyValueStore protoStore)
        {
            _smallValueStore = smallValueStore;
            _protoStore = protoStore;
            PersistedCollageStateFileName = new KeyValueStoreItem<string>("TombstonedCollageStateKey", _smallValueStore);
        }

        /// <summary>
        /// The mode is cleared first, so an image store without files leaves mode None and
        /// PendingCollageFolder unchanged and returns false; otherwise the mode becomes Ask and
        /// photosFolder is recorded.
        /// </summary>
        public async Task<bool> TrySetPendingCollageFromFolder(IImageStore imageStore, IFolder photosFolder)
        {
            PendingCollageTemplateMode = PendingCollageTemplateType.None;
            if (!imageStore.HasFiles) return false;

            PendingCollageTemplateMode = PendingCollageTemplateType.Ask;
            PendingCollageFolder = photosFolder;
            return true;
        }

        /// <summary>
        /// CurrentCollage must be set; its FilePath is what Init later reopens.
        /// </summary>
        public void RememberCurrentCollagePath()
        {
            PersistedCollageStateFileName.Backup(CurrentCollage.FilePath);
        }

        public void ForgetCurrentCollagePath()
        {
            PersistedCollageStateFileName.RemoveKey();
        }

        /// <summary>
        /// Looks in the subfolder of CollageStoreBaseFolder named by key and returns the first file
        /// whose name ends with ".phototastic", or null when none does.
        /// </summary>
        public async Task<IFile> GetCollageFileFromFolderName(string key)
        {
            var collageFolder = await CollageStoreBaseFolder.GetFolderAsync(key).NoSyncBack();
            var files = await collageFolder.GetFilesAsync().NoSyncBack();
            var phototasticFile = files.FirstOrDefault(f => f.Name.EndsWith(".phototastic"));

            return phototasticFile;
        }

        public async Task Init(IFolder collageStoreBaseFolder)
        {
            CollageStoreBaseFolder = collageStoreBaseFolder;
            Settings = new ApplicationSettings(_smallValueStore);
            var localFolder = FileSystem.Current.LocalStorage;
            RecentCollagesStorage = await RecentCollagesStorage.LoadOrCreate(localFolder).NoSyncBack();
            try
            {
                SelectedCollageTemplate = new SelectedCollageTemplate(_protoStore);

                // A stored path means a collage was open when state was last saved. If loading it,
                // or creating the template store, fails, the stored path is dropped so the next
                // start does not retry it.
                if (PersistedCollageStateFileName.ContainsKey())
                {
                    var fileName = PersistedCollageStateFileName.Restore();
                    var file = await FileSystem.Current.GetFileFromPathAsync(fileName);
                    CurrentCollage = await CollageState.LoadCollageState(file).NoSyncBack();
                }
            }
            catch (Exception ex)
            {
                ForgetCurrentCollagePath();
                Dbg.BreakAndLog(ex);
            }

            // Keys to keep are every recent collage plus the current one; with no current collage
            // a null entry is added, which matches no folder name.
            var collageKeys = RecentCollages.Collages.Select(c => c.Key).Concat(new[] {CurrentCollage?.Key}).ToList();
            // Not awaited, so Init can complete while folder deletion is still running.
            DeleteCollagesWithKeys(collageKeys);
        }

        /// <summary>
        /// Deletes each direct subfolder of CollageStoreBaseFolder whose name is not in
        /// collageKeys; for example, keys {a, b} and folders a, b, c remove only c.
        /// </summary>
        private async void DeleteCollagesWithKeys(ICollection<string> collageKeys)
        {
            await RunFailSafe.Run(async () =>
            {
                var folder = CollageStoreBaseFolder;
                var collageFolders = await folder.GetFoldersAsync().NoSyncBack();
                foreach (var collageFolder in collageFolders)
                {
                    if (!collageKeys.Contains(collageFolder.Name))
                    {
                        await collageFolder.DeleteAsync().NoSyncBack();
                    }
                }
            }).NoSyncBack();
        }
    }
}
