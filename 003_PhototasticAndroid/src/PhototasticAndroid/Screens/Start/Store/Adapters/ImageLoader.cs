/*
 * Loads images into image views with Glide, with one preset per kind of picture. Each preset
 * builds request options, such as the decode size, the placeholder, the transformation and a
 * preference for ARGB_8888 decoding. It then hands them to Load, which starts the request and logs
 * any exception instead of throwing it.
 */
using System;
using Android.Widget;
using AndroidX.AppCompat.Graphics.Drawable;

using Bumptech.Glide;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Resource.Bitmap;
using Bumptech.Glide.Request;
using Bumptech.Glide.Signature;
using PhototasticAndroid.Environment;
using Phototastic.Common.RecentCollages;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Screens.Start.Store.Adapters
{
    public class ImageLoader
    {
        public static void LoadGalleryImage(string url, ImageView imageView)
        {
            var requestOptions = RequestOptions.NoTransformation()
                .Override(300, 300)
                .Placeholder(Resource.Drawable.error_file_icon)
                .Format(DecodeFormat.PreferArgb8888);
            Load(url, imageView, requestOptions);
        }
        public static void LoadServerTag(string url, ImageView imageView)
        {
            var requestOptions = RequestOptions.NoTransformation()
                .Override(48, 48)
                .Placeholder(Resource.Drawable.tag_placeholder)
                .Format(DecodeFormat.PreferArgb8888);
            Load(url, imageView, requestOptions);
        }

        public static void LoadServerAsset(string url, ImageView imageView)
        {
            var requestOptions = RequestOptions.NoTransformation()
                 .Override(150, 150) 
                 .Placeholder(Resource.Drawable.error_file_icon)
                 .Format(DecodeFormat.PreferArgb8888);
 
             
            Load(url, imageView, requestOptions);
        }

        public static void LoadRoundedServerAsset(string url, ImageView imageView)
        {
            // Unlike the other presets, this one rounds the bitmap's corners with an 8 pixel
            // radius instead of turning transformations off.
            var requestOptions = RequestOptions.BitmapTransform(new RoundedCorners(8))
                .Override(150, 150)
                .Placeholder(Resource.Drawable.error_file_icon)
                .Format(DecodeFormat.PreferArgb8888);
            Load(url, imageView, requestOptions);
        }

        public static void LoadServerDesign(string url, ImageView imageView)
        {
            // A single Override value asks Glide for a square decode target of 300 by 300 pixels.
            var requestOptions = RequestOptions.NoTransformation()
                .Override(300) 
                .Placeholder(Resource.Drawable.icon_placeholder)
                .Format(DecodeFormat.PreferArgb8888);


            Load(url, imageView, requestOptions);
        }

        public static void LoadLatestImage(RecentCollageModel recentCollage, ImageView imageView)
        {
            // Without a thumbnail path there is nothing to load, and the image view keeps what it
            // showed before.
            if (recentCollage.ThumbnailPath == null) return;

            try
            {
                // The thumbnail path stays the same across saves, so the cache signature uses the
                // last save timestamp. After a new save the key changes, and Glide decodes the
                // file again instead of reusing the bitmap it cached earlier.
                var requestOptions = RequestOptions.NoTransformation()
                    .SetSignature(new ObjectKey(recentCollage.LastSaveTimestamp.ToString()))
                    .FitCenter()
                    .Format(DecodeFormat.PreferArgb8888);
                Load(recentCollage.ThumbnailPath, imageView, requestOptions);
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e);
            }
        }

        public static void Load(string url, ImageView imageView, RequestOptions requestOption = null)
        {
            // A null or empty url returns before any request is made, and the image view keeps its
            // current content.
            if (string.IsNullOrEmpty(url)) return;
            try
            {
                // Without options Glide uses its defaults. With options, they are applied before
                // the target view is set.
                if (requestOption == null)
                {
                    Glide.With(AppEnvironment.Context)
                        .Load(url)
                        .Into(imageView);

                }
                else
                {
                    Glide.With(AppEnvironment.Context)
                        .Load(url)
                        .Apply(requestOption)
                        .Into(imageView);

                }
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e);
            }
        }
    }
}
