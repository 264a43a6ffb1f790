/*
 * Copies, reads and writes PCLStorage files through streams, and downloads a URI straight into a
 * file's path. The folder-based CopyTo overloads create the target file in a folder under the
 * caller's collision option and then hand off to the file-to-file copy. That copy, like
 * WriteAllBytes, opens its target for reading and writing and then truncates it. The caller never
 * holds the streams, since each method opens and disposes its own.
 */
using PCLStorage;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using FileAccess = PCLStorage.FileAccess;

namespace Galdaria.Common.Portable.Extensions
{
    public static class IFileExtensions
    {
        public static async Task CopyTo(this IFile file, IFile targetFile)
        {
            using (Stream stream = await file.OpenAsync(FileAccess.Read).NoSyncBack())
            using (Stream targetStream = await targetFile.OpenAsync(FileAccess.ReadAndWrite).NoSyncBack())
            {
                await stream.CopyToAsync(targetStream);
                // Opening with ReadAndWrite keeps an existing file's old content, so cutting the
                // length at the end of the copied data stops a shorter source from leaving stale
                // bytes behind, e.g. 10 bytes copied over 50 leaves a 10-byte file.
                targetStream.SetLength(targetStream.Position);
            }
        }

        public static async Task<IFile> CopyTo(this IFile file, IFolder targeFolder, CreationCollisionOption creationCollisionOption)
        {
            return await file.CopyTo(targeFolder, file.Name, creationCollisionOption).NoSyncBack();
        }

        public static async Task<IFile> CopyTo(this IFile file, IFolder targeFolder, string fileName, CreationCollisionOption creationCollisionOption)
        {
            IFile targetFile = await targeFolder.CreateFileAsync(fileName, creationCollisionOption).NoSyncBack();
            await file.CopyTo(targetFile);
            return targetFile;
        }

        public static async Task WriteAllBytes(this IFile file, Byte[] bytes)
        {
            using (Stream stream = await file.OpenAsync(FileAccess.ReadAndWrite).NoSyncBack())
            {
                stream.Write(bytes, 0, bytes.Length);
                // Same truncation as the copy, so a file that used to be longer ends exactly at
                // bytes.Length.
                stream.SetLength(bytes.Length);
            }
        }

        public static async Task<Byte[]> ReadAllBytes(this IFile file)
        {
            using (Stream stream = await file.OpenAsync(FileAccess.Read).NoSyncBack())
            {
                return stream.ReadAllBytes();
            }
        }

        public static async Task DownloadSource(this IFile file, Uri source)
        {
            WebClient client = new WebClient();
            try
            {
                // WebClient writes to file.Path itself, not through the IFile stream; on any
                // failure CancelAsync runs before the exception is rethrown, and the client is
                // disposed either way.
                await client.DownloadFileTaskAsync(source, file.Path).NoSyncBack();
            }
            catch
            {
                client.CancelAsync();
                throw;
            }
            finally
            {
                client.Dispose();
            }
        }
    }
}
