using System;
using Android.Graphics;

namespace PhototasticAndroid.Screens.CollageCreation
{
    /// <summary>A rendered collage: the full-size image and its thumbnail, in memory and as the JPEG files written beside the collage.</summary>
    public class ExportImageResult : IDisposable
    {
        public Bitmap Bitmap { get; set; }

        public Bitmap Thumbnail { get; set; }

        public string FullSizeImagePath { get; set; }

        public string ThumbnailImagePath { get; set; }

        public void Dispose()
        {
            Bitmap?.Dispose();
            Thumbnail?.Dispose();
        }
    }
}
