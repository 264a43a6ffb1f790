/*
 * Builds a list of image folders from the device's MediaStore. It reads every external image row,
 * keeps supported files above a size threshold and groups them by bucket display name. Each group
 * becomes an ImagesFolder whose path is the directory of its first image and whose images carry
 * their modification date and full path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Phototastic.Common.Environment;
using PhototasticAndroid.Environment;

namespace PhototasticAndroid.Screens.Start
{
    public class ImagesFolder
    {
        /// <summary>
        /// Shared across all calls: only the first two row failures are sent to analytics, and
        /// later ones are only counted.
        /// </summary>
        static int _numExceptionsLogged = 0;

        public ImagesFolder(string path, string bucketDisplayName, Image[] images = null)
        {
            Path = path;
            BucketDisplayName = bucketDisplayName;
            Images = images;
        }

        public string Path { get; }

        public string BucketDisplayName { get; }

        public Image[] Images { get; }

        public static List<ImagesFolder> LoadFoldersFromMediaStore(ContentResolver contentResolver, string[] supportedImageTypes)
        {
            List<(string path, string bucketDisplayName, string fullPath, long dateModified)> imageList = new List<(string, string, string, long)>();
            Android.Database.ICursor cursor = null;
            var projection = new[] { "_data", "date_modified", "_size", "bucket_display_name" };

            try
            {
                cursor = contentResolver.Query(Android.Provider.MediaStore.Images.Media.ExternalContentUri, projection, null, null, null);

                // A null cursor becomes an exception for the caller; the finally clause still
                // runs, with nothing to close.
                if (cursor == null)
                    throw new Exception("Cursor was null");

                int ColumnIndexBucket = cursor.GetColumnIndex("bucket_display_name");

                int ColumnId = cursor.GetColumnIndex("_data");
                int ColumnIndexSize = cursor.GetColumnIndexOrThrow("_size");
                int ColumnDateModified = cursor.GetColumnIndexOrThrow("date_modified");

                // Errors are caught row by row, so the scan continues with the next row.
                while (cursor.MoveToNext())
                {
                    try
                    {
                        var bucket = cursor.GetString(ColumnIndexBucket);
                        var fileName = cursor.GetString(ColumnId);
                        var file = System.IO.Path.GetDirectoryName(fileName);
                        var size = cursor.GetInt(ColumnIndexSize);
                        var fileExtension = System.IO.Path.GetExtension(fileName);
                        // Extensions are compared exactly, dot included and case-sensitive, so
                        // supportedImageTypes must use the form Path.GetExtension returns, such as
                        // ".jpg".
                        bool isSupportedFile = supportedImageTypes.Any(x => x == fileExtension);

                        // A row needs a size column value above 10000 as well as a supported
                        // extension.
                        if (size > 10000 && isSupportedFile)
                        {
                            var dateModified = cursor.GetLong(ColumnDateModified);
                            imageList.Add((file, bucket, fileName, dateModified));
                        }
                    }
                    catch(Exception e)
                    {
                        _numExceptionsLogged++;

                        if (_numExceptionsLogged < 3)
                            AppEnvironment.Current.Analytics.LogHandledException(e, nameof(LoadFoldersFromMediaStore));
                    }
                }
            }
            finally
            {
                cursor?.Close();
            }

            // Rows with a null or empty bucket name are dropped; groups keep the cursor's row
            // order, so First gives the earliest row in each bucket.
            var groups = imageList.GroupBy(x => x.bucketDisplayName)
                                  .Where(x => !string.IsNullOrEmpty(x.Key));

            var buckets = groups.Select(x => new ImagesFolder(x.First().path, x.Key, x.Select(i => new Image(i.dateModified, i.fullPath)).ToArray()))
                .ToList();

            return buckets;
        }
    }
}
