/*
 * Opens files by path for reading and checks whether a path resolves to a file or a folder. The
 * two existence checks treat every exception from the lookup, not just not-found, as "does not
 * exist", and they also return false for a null result.
 */
using PCLStorage;
using System;
using System.IO;
using System.Threading.Tasks;
using FileAccess = PCLStorage.FileAccess;

namespace Galdaria.Common.Portable.Extensions
{
    public static class IFileSystemExtensions
    {
        /// <summary>
        /// The caller owns the returned read stream and must dispose it; a missing file surfaces as
        /// an exception from the lookup.
        /// </summary>
        public static async Task<Stream> OpenFileStream(this IFileSystem fileSystem, string filePath)
        {
            IFile file = await FileSystem.Current.GetFileFromPathAsync(filePath).NoSyncBack();
            return await file.OpenAsync(FileAccess.Read).NoSyncBack();
        }

        public static async Task<bool> FileExists(this IFileSystem fileSystem, string fileName)
        {
            try
            {
                IFile file = await fileSystem.GetFileFromPathAsync(fileName);
                return file != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static async Task<bool> FolderExists(this IFileSystem fileSystem, string folderName)
        {
            try
            {
                IFolder file = await fileSystem.GetFolderFromPathAsync(folderName);
                return file != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
