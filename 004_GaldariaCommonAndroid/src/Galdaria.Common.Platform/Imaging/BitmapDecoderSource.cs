/*
 * Decodes an Android Bitmap from a source that a subclass supplies, and keeps it inside optional
 * maximum pixel bounds. When both limits are positive, Decode first runs a bounds-only pass
 * through DecodeInternal to read the stored size. It then picks a power-of-two sample size so
 * BitmapFactory downsamples while reading. Finally it scales the result with CreateScaledBitmap so
 * it fits within the limits and keeps its aspect ratio. MaxDecodePixelWidth, MaxDecodePixelHeight
 * and IsMutable are set before decoding.
 */
using System;
using System.IO;
using PCLStorage;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.StorageFiles;
using Android.Graphics;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using System.Threading.Tasks;

namespace Galdaria.Common.Platform.Imaging
{
    public abstract class BitmapDecoderSource : ILoggable
    {
        protected abstract Task<Bitmap> DecodeInternal(BitmapFactory.Options options);

        protected abstract Task<Stream> OpenRead();

        public int MaxDecodePixelHeight { get; set; }

        public int MaxDecodePixelWidth { get; set; }

        /// <summary>
        /// Both limits must be positive. If only one is set, no size limiting happens at all.
        /// </summary>
        private bool HasPixelSizeSpecified => MaxDecodePixelHeight > 0 && MaxDecodePixelWidth > 0;

        public async Task<Size2> DecodeSize()
        {
            // With InJustDecodeBounds set, BitmapFactory fills OutWidth and OutHeight without
            // allocating pixels, so the returned bitmap is ignored.
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            await DecodeInternal(options).NoSyncBack();
            return new Size2(options.OutWidth, options.OutHeight);
        }

        public async Task<Bitmap> Decode(BitmapFactory.Options options = null)
            {
                using (new PerformanceTester("BitmapDecode"))
                {

                    // An options object passed in by the caller is changed in place, including
                    // InSampleSize, InJustDecodeBounds and InMutable.
                    options = options ?? new BitmapFactory.Options();
                    if (HasPixelSizeSpecified)
                    {
                        options.InJustDecodeBounds = true;

                        await DecodeInternal(options).NoSyncBack();

                        options.InSampleSize = CalculateInSampleSize(options, MaxDecodePixelWidth, MaxDecodePixelHeight);
                        options.InJustDecodeBounds = false;
                    }
                    options.InMutable = IsMutable;


                    var bitmap = await DecodeInternal(options).NoSyncBack();
                    if (bitmap == null)
                        return null;

                    var result = bitmap;
                    if (HasPixelSizeSpecified)
                    {
                        if (bitmap.Width > MaxDecodePixelWidth || bitmap.Height > MaxDecodePixelHeight)
                        {
                            // Example: a 2000x1500 sampled bitmap with 1000x1000 limits gives
                            // min(0.5, 0.667) = 0.5, so the result is 1000x750. Using the smaller
                            // ratio keeps both sides inside the limits.
                            float smallerBound = Math.Min(MaxDecodePixelWidth/
                                                          (float) bitmap.Width,
                                MaxDecodePixelHeight/(float) bitmap.Height);
                            result = Bitmap.CreateScaledBitmap(bitmap,
                                (int) (bitmap.Width*smallerBound), (int) (bitmap.Height*smallerBound), true);
                            bitmap.RecycleAndDispose();
                        }
                    }

                    return result;
                }
            }


            /// <summary>
            /// Doubles the sample size while both halved sides, divided by it, still exceed the
            /// limits. Example: 4000x3000 with 1000x1000 limits has halves of 2000 and 1500. At 1
            /// both exceed the limits, so the size becomes 2. Then 750 does not exceed 1000, so the
            /// method returns 2 and the decode gives 2000x1500. The exact fit is left to Decode.
            /// </summary>
            private int CalculateInSampleSize(BitmapFactory.Options options, int maxWidth, int maxHeight)
            {
                int height = options.OutHeight;
                int width = options.OutWidth;
                int inSampleSize = 1;

                if (height > maxHeight || width > maxWidth)
                {
                    var halfHeight = height/2;
                    var halfWidth = width/2;

                    while ((halfHeight/inSampleSize) > maxHeight && (halfWidth/inSampleSize) > maxWidth)
                    {
                        inSampleSize *= 2;
                    }
                }

                return inSampleSize;
            }

            public bool IsMutable { get; set; } = true;
        }
}
