/*
 * Supplies image bytes to BitmapDecoderSource from a PCLStorage file. The base class drives
 * decoding and calls back into DecodeInternal and OpenRead, and both of these open the file for
 * reading. The two static factories resolve the file asynchronously, from a storage file provider
 * or from a path, before they construct the source. DecodeSkBitmap skips Android bitmaps and
 * passes the file and the base class's size limits to SkBitmapDecoder.
 */
using System.IO;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.StorageFiles;
using Android.Graphics;
using System.Threading.Tasks;
using Phototastic.Common.Android.Imaging;
using Galdaria.Common.Portable.Geometry;
using SkiaSharp;

namespace Galdaria.Common.Platform.Imaging
{
    public class BitmapDecoderFromFile : BitmapDecoderSource
    {
        private readonly IFile _file;

        public BitmapDecoderFromFile(IFile file)
        {
            _file = file;
        }

        public static async Task<BitmapDecoderSource> FromStorageFileProvider(IStorageFileProvider fileProvider)
        {
            return new BitmapDecoderFromFile(await fileProvider.GetFile().NoSyncBack());
        }

        public static async Task<BitmapDecoderSource> FromFileName(string filePath)
        {
            return new BitmapDecoderFromFile(await FileSystem.Current.GetFileFromPathAsync(filePath).NoSyncBack());
        }

        protected override async Task<Bitmap> DecodeInternal(BitmapFactory.Options options)
        {
            // Each decode reopens the file, so a bounds pass followed by a full decode reads it
            // twice. The stream is disposed once BitmapFactory returns.
            using (var stream = await _file.OpenAsync(PCLStorage.FileAccess.Read).NoSyncBack())
                return await BitmapFactory.DecodeStreamAsync(stream, null, options).NoSyncBack();
        }

        public SKBitmap DecodeSkBitmap()
        {
            // The limits are passed as they stand, so zero values reach SkBitmapDecoder unchanged.
            return SkBitmapDecoder.DecodeSkBitmap(_file,
                new Size2(MaxDecodePixelWidth, MaxDecodePixelHeight));
        }

        protected override Task<Stream> OpenRead()
        {
            // The stream is not disposed here, so the caller owns it.
            return _file.OpenAsync(PCLStorage.FileAccess.Read);
        }

        public override string ToString()
        {
            return "file source: " + _file.Path + " " + base.ToString();
        }
    }
}
