/*
 * Extracts a zip stream into a folder, entry by entry, through one shared 64 KiB buffer.
 * GetEntryPath first checks that each entry lands inside the destination, and entries whose
 * resolved path escapes it are logged and skipped. Directory entries only create directories. File
 * entries are created or overwritten and then filled from the stream.
 */
using System;
using System.IO;
using Android.Util;
using Java.Util.Zip;
using PCLStorage;

namespace Galdaria.Common.Platform.Compression
{

    public static class Unzip
    {
        private static readonly string TAG = "Unzip";

        public static void UnzipStream(System.IO.Stream inputStream, IFolder outputFolder)
        {
            Log.Info(TAG, "Unzip to " + outputFolder.Path);
            string destinationPath = outputFolder.Path;

            using (var zip = new ZipInputStream(inputStream))
            {
                int bufferSize = 65536;
                byte[] buffer = new byte[bufferSize];
                ZipEntry ze;
                // NextEntry moves the stream to the next entry's data, so each Read below returns
                // bytes of the current entry only, until it reports 0 or less.
                while ((ze = zip.NextEntry) != null)
                {
                    var entryPath = GetEntryPath(destinationPath, ze.Name);
                    if (entryPath == null)
                    {
                        Log.Warn(TAG, "Skipping entry outside of destination: " + ze.Name);
                        ze.Dispose();
                        continue;
                    }

                    var dirName = Path.GetDirectoryName(ze.Name);
                    var fileName = Path.GetFileName(ze.Name);

                    dirName = Path.Combine(destinationPath, dirName);

                    if (dirName.Length > 0)
                        Directory.CreateDirectory(dirName);

                    // A name ending in a separator, such as a directory entry "img/", has an empty
                    // file name, so nothing is written for it.
                    if (fileName != String.Empty)
                    {
                        using (var streamWriter = File.Create(entryPath))
                        {
                            while (true)
                            {
                                int length = zip.Read(buffer, 0, buffer.Length);
                                if (length <= 0)
                                    break;

                                streamWriter.Write(buffer, 0, length);
                            }
                        }
                    }
                    ze.Dispose();
                }
            }
        }

        /// <summary>
        /// Resolves an entry against the destination and returns its absolute path, or null when
        /// the path leaves the destination. With destination "/data/out", "a/b.txt" gives
        /// "/data/out/a/b.txt". "../x" resolves to "/data/x" and is rejected. "../out2/y" resolves
        /// to "/data/out2/y" and is also rejected, because the prefix test uses "/data/out/" with
        /// the trailing separator. An empty destination is treated as the current directory.
        /// </summary>
        private static string GetEntryPath(string destinationPath, string entryName)
        {
            var fullBase = Path.GetFullPath(string.IsNullOrEmpty(destinationPath) ? "." : destinationPath);
            var baseWithSeparator = fullBase.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? fullBase
                : fullBase + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(fullBase, entryName));
            if (fullPath != fullBase && !fullPath.StartsWith(baseWithSeparator, StringComparison.Ordinal))
                return null;
            return fullPath;
        }
    }
}
