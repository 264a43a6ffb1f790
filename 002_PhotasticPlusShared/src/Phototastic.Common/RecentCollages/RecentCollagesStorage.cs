using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Serialization.Implementation;

namespace Phototastic.Common.RecentCollages
{
    /// <summary>
    /// The list of saved collages, kept in a file of the app folder. A collage folder that is not in
    /// the list (nor the current collage's) is removed at the next start (AppState.Init).
    /// </summary>
    public class RecentCollagesStorage
    {
        public const string FileName = "RecentCollages.pb";

        private readonly IFile _file;

        public RecentCollagesModel RecentCollages { get; }

        private RecentCollagesStorage(IFile file, RecentCollagesModel recentCollages)
        {
            _file = file;
            RecentCollages = recentCollages;
        }

        public static async Task<RecentCollagesStorage> LoadOrCreate(IFolder folder)
        {
            var file = await folder.CreateFileAsync(FileName, CreationCollisionOption.OpenIfExists).NoSyncBack();
            RecentCollagesModel recentCollages = null;
            try
            {
                var bytes = await file.ReadAllBytes().NoSyncBack();
                if (bytes.Length > 0) recentCollages = Protobuf.Deserialize<RecentCollagesModel>(bytes);
            }
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex, nameof(LoadOrCreate));
            }

            return new RecentCollagesStorage(file, recentCollages ?? new RecentCollagesModel());
        }

        /// <summary>
        /// Puts the saved collage at the top of the list (its thumbnail must have been written).
        /// </summary>
        public async Task AddOrUpdate(CollageState collage, string assetContainerName)
        {
            RecentCollages.Collages.RemoveAll(c => c.Key == collage.Key);
            RecentCollages.Collages.Insert(0, new RecentCollageModel
            {
                Key = collage.Key,
                ThumbnailPath = collage.ThumbnailPath,
                LastSaveTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                AssetContainerName = assetContainerName
            });
            await Save().NoSyncBack();
        }

        /// <summary>
        /// Takes the collage off the list and deletes its folder (the folder of its thumbnail).
        /// </summary>
        public async Task Delete(string key)
        {
            var collage = RecentCollages.Collages.FirstOrDefault(c => c.Key == key);
            RecentCollages.Collages.RemoveAll(c => c.Key == key);
            await Save().NoSyncBack();

            if (collage?.ThumbnailPath == null) return;
            try
            {
                var folder = await FileSystem.Current.GetFolderFromPathAsync(Path.GetDirectoryName(collage.ThumbnailPath)).NoSyncBack();
                if (folder != null && folder.Name == key) await folder.DeleteAsync().NoSyncBack();
            }
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex, nameof(Delete));
            }
        }

        private async Task Save()
        {
            await _file.WriteAllBytes(Protobuf.Serialize(RecentCollages)).NoSyncBack();
        }
    }
}
