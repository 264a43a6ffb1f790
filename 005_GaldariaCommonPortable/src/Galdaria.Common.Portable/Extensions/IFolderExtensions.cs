/*
 * Extends PCLStorage folders with existence checks, stream opening, subfolder deletion, tree
 * copying and a per-file action runner. The existence checks catch only PCLStorage's not-found
 * exceptions, so other failures still propagate. Copying is layered: CopyFiles writes a folder's
 * files, CopyContentsShallow adds empty counterparts of the direct subfolders, and
 * CopyContentsRecursive repeats this down the tree. PerformActionOnFiles walks the tree and
 * gathers failures into a list instead of stopping at the first one.
 */
using PCLStorage;
using System.IO;
using System.Threading.Tasks;
using FileAccess = PCLStorage.FileAccess;

namespace Galdaria.Common.Portable.Extensions
{
    public static class IFolderExtensions
    {
        public static async Task<bool> FolderExists(this IFolder baseFolder, string folderName)
        {
            try
            {
                return await baseFolder.GetFolderAsync(folderName).NoSyncBack() != null;
            }
            catch (PCLStorage.Exceptions.DirectoryNotFoundException)
            {
                return false;
            }
        }

        public static async Task<bool> FileExists(this IFolder baseFolder, string fileName)
        {
            try
            {
                return await baseFolder.GetFileAsync(fileName).NoSyncBack() != null;
            }
            catch (PCLStorage.Exceptions.FileNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// The caller owns the returned stream; a missing file throws from GetFileAsync rather than
        /// returning null.
        /// </summary>
        public static async Task<Stream> OpenStream(this IFolder baseFolder, string fileName, FileAccess access)
        {
            IFile file = await baseFolder.GetFileAsync(fileName).NoSyncBack();
            return await file.OpenAsync(access).NoSyncBack();
        }

        /// <summary>
        /// Only the direct subfolders are deleted, and files lying directly in baseFolder stay.
        /// </summary>
        public static async Task DeleteSubFolders(this IFolder baseFolder)
        {
            var subFolders = await baseFolder.GetFoldersAsync().NoSyncBack();
            foreach (var subFolder in subFolders)
            {
                await subFolder.DeleteAsync().NoSyncBack();
            }
        }

        /// <summary>
        /// Order matters: the shallow copy must create each destination subfolder before
        /// GetFolderAsync looks it up by name. Example: source holding file f and subfolder B with
        /// file g copies f, creates dest/B, then recurses to copy g into dest/B.
        /// </summary>
        public static async Task CopyContentsRecursive(this IFolder source, IFolder dest)
        {
            await source.CopyContentsShallow(dest).NoSyncBack();

            var subfolders = await source.GetFoldersAsync().NoSyncBack();
            foreach (var storageFolder in subfolders)
            {
                await storageFolder.CopyContentsRecursive(await dest.GetFolderAsync(storageFolder.Name).NoSyncBack()).NoSyncBack();
            }
        }

        public static async Task CopyContentsShallow(this IFolder source, IFolder destination)
        {
            await CopyFiles(source, destination).NoSyncBack();

            var items = await source.GetFoldersAsync().NoSyncBack();
            foreach (var storageFolder in items)
            {
                await destination.CreateFolderAsync(storageFolder.Name, CreationCollisionOption.ReplaceExisting).NoSyncBack();
            }
        }

        /// <summary>
        /// Each destination file is created with ReplaceExisting before its content is streamed in,
        /// so files of the same name in the destination are overwritten.
        /// </summary>
        private static async Task CopyFiles(this IFolder source, IFolder destination)
        {
            var items = await source.GetFilesAsync().NoSyncBack();

            foreach (var storageFile in items)
            {
                IFile destFile = await destination.CreateFileAsync(storageFile.Name, CreationCollisionOption.ReplaceExisting).NoSyncBack();
                using (Stream destStream = await destFile.OpenAsync(FileAccess.ReadAndWrite).NoSyncBack())
                {
                    using (Stream srcStream = await storageFile.OpenAsync(FileAccess.Read).NoSyncBack())
                    {
                        srcStream.CopyTo(destStream);
                    }
                }
            }
        }

        /// <summary>
        /// A null fileAction skips the files but still recurses when asked. Each exception from
        /// fileAction, and from any subfolder's recursive call, is added to the returned list, so
        /// an empty list means every call succeeded. Failures listing baseFolder's own files or
        /// subfolders are not caught and propagate. The token is passed to the listing calls but
        /// not to fileAction.
        /// </summary>
        public static async Task<System.Collections.Generic.List<System.Exception>> PerformActionOnFiles(this IFolder baseFolder, 
            System.Func<IFile , System.Threading.Tasks.Task > fileAction, bool recursive, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            var exceptions = new System.Collections.Generic.List<System.Exception>();

            if (fileAction != null)
            {
                var files = await baseFolder.GetFilesAsync(token).NoSyncBack();

                foreach (var file in files)
                {
                    try
                    {
                        await fileAction(file).NoSyncBack();
                    }
                    catch (System.Exception ex)
                    {
                        exceptions.Add(ex);
                    }
                }
            }

            if (recursive)
            {
                var subFolders = await baseFolder.GetFoldersAsync(token).NoSyncBack();
                foreach (var subFolder in subFolders)
                {
                    try
                    {
                        // Nested results are merged into this level's list, so the caller gets one
                        // flat list for the whole tree.
                        exceptions.AddRange(await subFolder.PerformActionOnFiles(fileAction, true, token).NoSyncBack());
                    }
                    catch (System.Exception ex)
                    {
                        exceptions.Add(ex);
                    }
                }
            }

            return exceptions;
        }
    }
}
