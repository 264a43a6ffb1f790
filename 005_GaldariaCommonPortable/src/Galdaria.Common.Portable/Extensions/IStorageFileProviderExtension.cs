/*
 * Resolves storage file providers to PCLStorage files by looking up their FullPath through
 * FileSystem.Current. The FromFolderKeyStorageFileProvider overload wins whenever the compile-time
 * type is that class; otherwise the interface overload goes through GetFileName.
 */
using PCLStorage;
using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.StorageFiles;

namespace Galdaria.Common.Portable.Extensions
{
    public static class IStorageFileProviderExtension
    {
        public static async Task<IFile> GetFile(this FromFolderKeyStorageFileProvider provider)
        {
            return await FileSystem.Current.GetFileFromPathAsync(provider.FullPath).NoSyncBack();
        }

        public static async Task<IFile> GetFile(this IStorageFileProvider file)
        {
            return await FileSystem.Current.GetFileFromPathAsync(file.GetFileName()).NoSyncBack();
        }

        public static string GetFileName(this IStorageFileProvider file)
        {
            return file.FullPath;
        }
    }
}
