/*
 * Converts the app's serializable brush types into SkiaSharp and Android graphics objects, and
 * adds small helpers for bitmaps, assets, resources, matrices, views and colors. Image brushes are
 * resolved in one order: a switchable brush's current provider first, then folder-key brushes,
 * then the brush's own image file. Each is decoded with BitmapDecoderFromFile, capped at the
 * brush's decode width and height. Bitmap rotation and mirroring work by drawing onto a new
 * canvas, and the EXIF orientation fix goes through that same Transform. Several paint helpers
 * dispose the shader they replace, so a shader handed to a paint should not be reused afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Nito.AsyncEx.Synchronous;
using PCLStorage;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Extensions;
using SkiaSharp;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Media;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.StorageFiles;

namespace Galdaria.Common.Platform.Extensions
{
    public static class IBrushProviderForSkiaExtensions
    {
        public static SKShader ToSkGradient(this SerializableGradientBrush brush, float w, float h)
        {
            var linearBrush = brush as SerializableLinearGradientBrush;
            if (linearBrush != null)
            {
                // Brush points are fractions of the target size. With StartPoint (0,0.5), EndPoint
                // (1,0.5), w=200 and h=100 this gives (0,50) to (200,50), a horizontal gradient
                // across the full width.
                var startPoint = new PointF(linearBrush.StartPoint.X * w, linearBrush.StartPoint.Y * h);
                var endPoint = new PointF(linearBrush.EndPoint.X * w, linearBrush.EndPoint.Y * h);

                // Stop colors and offsets are built from the same sequence, so the two arrays stay
                // index-aligned. Outside the start–end span the gradient repeats.
                return SKShader.CreateLinearGradient(startPoint.ToSkPoint(), endPoint.ToSkPoint(), linearBrush.GradientStops.Select(g => g.Color.ToSkColor()).ToArray(),
                    linearBrush.GradientStops.Select(g => (float)g.Offset).ToArray(), SKShaderTileMode.Repeat);
            }
            // Only linear gradients are supported; any other gradient brush type throws.
            throw new ArgumentOutOfRangeException();
        }

        public static async Task<SKBitmap> GetSKBitmap(this IImageBrushProvider imageBrush)
        {
            if (imageBrush == null)
            {
                throw new ArgumentOutOfRangeException(nameof(imageBrush));
            }
            var switchable = imageBrush as SerializableSwitchableImageBrush;
            // A switchable brush with no current provider falls through to the checks below.
            if (switchable?.CurrentBrushProvider != null)
            {
                return await GetSKBitmapFromImageBrush(switchable.CurrentBrushProvider).NoSyncBack();
            }
            var folderKeyBrush = imageBrush as SerializableImageBrushFromFolderKey;
            if (folderKeyBrush != null)
            {
                return await GetSKBitmapFromImageBrush(folderKeyBrush).NoSyncBack();
            }
            // Fallback for all other image providers: decode the brush's file directly, capped at
            // its decode size.
            var src = new BitmapDecoderFromFile(await imageBrush.GetImageFile().NoSyncBack());
            src.MaxDecodePixelWidth = imageBrush.DecodePixelWidth;
            src.MaxDecodePixelHeight = imageBrush.DecodePixelHeight;
            return src.DecodeSkBitmap();
        }

        public static async Task<SKBitmap> GetSKBitmapFromImageBrush(this IImageBrushProvider brush)
        {
            using (new PerformanceTester("GET BITMAP"))
            {
                // Same decoding as the fallback in GetSKBitmap, but wrapped in a PerformanceTester
                // scope that measures how long it takes.
                return new BitmapDecoderFromFile(await brush.GetImageFile().NoSyncBack()) { MaxDecodePixelWidth = brush.DecodePixelWidth, MaxDecodePixelHeight = brush.DecodePixelHeight }.DecodeSkBitmap();
            }
        }
       
    }

    public static class SkBitmapExtensions
    {
        public static async Task WriteToFile(this SKBitmap bitmap, IFile file, int quality)
        {
            using (var image = SKImage.FromBitmap(bitmap))
            {
                // Always encodes as JPEG; quality is passed straight to Skia's encoder, whose
                // scale runs from 0 to 100.
                using (var data = image.Encode(SKEncodedImageFormat.Jpeg, quality))
                {
                    using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        data.SaveTo(stream);
                    }
                }
            }
        }

        /// <summary>
        /// When a new bitmap is produced, the input is disposed, so the caller must only use the
        /// returned bitmap. For TopLeft the same instance comes back and nothing is disposed.
        /// </summary>
        public static SKBitmap FixExifOrientation(this SKBitmap bitmap, SKCodecOrigin origin)
        {
            bool reflectHorizontal = false, reflectVertical = false;
            int angle = 0;

            switch (origin)
            {
                case SKCodecOrigin.TopLeft:
                    return bitmap;
                case SKCodecOrigin.TopRight:
                    reflectHorizontal = true;
                    break;
                case SKCodecOrigin.BottomRight:
                    angle = 180;
                    break;
                case SKCodecOrigin.BottomLeft:
                    reflectVertical = true;
                    break;
                // reflectVertical is passed as Transform's reflectX, which flips along Y (scale y
                // by -1). reflectHorizontal becomes reflectY, which flips along X.
                case SKCodecOrigin.LeftTop:
                    reflectVertical = true;
                    angle = 90;
                    break;
                case SKCodecOrigin.RightTop:
                    angle = 90;
                    break;
                case SKCodecOrigin.RightBottom:
                    angle = -90;
                    reflectVertical = true;
                    break;
                case SKCodecOrigin.LeftBottom:
                    angle = -90;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(origin), origin, null);
            }

            var result = bitmap.Transform(angle, reflectVertical, reflectHorizontal);
            // Reference comparison: Transform returns the same instance only when there is nothing
            // to do.
            if (bitmap != result)
            {
                bitmap.Dispose();
            }
            return result;
        }

        public static SKBitmap Transform(this SKBitmap source, ImageTransform transform)
        {
            var reflectX = false;
            var reflectY = false;
            var angle = 0;
            // Enum values not listed here leave angle 0 and no reflection, so the source comes
            // back unchanged.
            switch (transform)
            {
                case ImageTransform.Left:
                    angle = -90;
                    break;
                case ImageTransform.Right:
                    angle = 90;
                    break;
                case ImageTransform.ReflectX:
                    reflectX = true;
                    break;
                case ImageTransform.ReflectY:
                    reflectY = true;
                    break;
            }

            return source.Transform(angle, reflectX, reflectY);
        }

        public static SKBitmap Transform(this SKBitmap bitmap, int angle, bool reflectX, bool reflectY)
        {
            // Returns the input itself, not a copy; callers such as FixExifOrientation rely on
            // this identity.
            if (angle == 0 && !reflectX && !reflectY)
            {
                return bitmap;
            }

            // Only quarter turns are supported; any other angle throws before a bitmap is
            // allocated.
            switch (angle)
            {
                case 0:
                case 90:
                case -90:
                case 180:
                    break;
                default:
                    throw new ArgumentException(nameof(angle));
            }

            // Quarter turns swap the dimensions. For example, 200x100 becomes 100x200 for ±90, and
            // stays 200x100 for 0 and 180.
            var newSize = angle % 180 == 0 ? new Size2(bitmap.Width, bitmap.Height) : new Size2(bitmap.Height, bitmap.Width);
           
            var newBitmap = new SKBitmap(newSize.Width, newSize.Height, false);

            using (var canvas = new SKCanvas(newBitmap))
            {
                if (angle != 0)
                {
                    if (angle == 180)
                    {
                        // With w=200 and h=100, rotating 180 about the origin maps (x,y) to
                        // (-x,-y). After the translate this becomes (200-x, 100-y), which keeps
                        // the image on the canvas.
                        canvas.Translate(bitmap.Width, bitmap.Height); // translate after rotation is because rotation point is 0,0
                    }
                    else if (angle == 90)
                    {
                        // For 200x100 the new canvas is 100x200. Rotating 90 maps (x,y) to (-y,x),
                        // and translating by the new width 100 gives (100-y, x). So (0,0) lands at
                        // (100,0) and (200,100) lands at (0,200).
                        canvas.Translate(newBitmap.Width, 0);
                    }
                    else if (angle == -90)
                    {
                        // Rotating -90 maps (x,y) to (y,-x), and translating by the new height 200
                        // gives (y, 200-x). So (0,0) lands at (0,200) and (200,100) lands at
                        // (100,0).
                        canvas.Translate(0, newBitmap.Height);
                    }
                    canvas.RotateDegrees(angle);
                }
                if (reflectX || reflectY)
                {
                    // reflectY mirrors horizontally, and reflectX mirrors vertically. With width
                    // 100 and reflectY, translate (100,0) followed by scale(-1,1) maps source x=0
                    // to 100 and x=100 to 0. These steps apply on top of any rotation already set
                    // on the canvas.
                    canvas.Translate(reflectY ? bitmap.Width : 0, reflectX ? bitmap.Height : 0);  // translate is after because scale always flips image horizontaly, later we move it
                    canvas.Scale(reflectY ? -1f : 1f, reflectX ? -1 : 1);
                }
                // Drawing happens only after all transforms are set, because the canvas matrix
                // applies to later draws only.
                canvas.DrawBitmap(bitmap, 0f, 0f,null);
            }
            return newBitmap;
        }
    }

    public static class ContextExtensions
    {
        public static SKStreamAsset GetSkAssetStream(this Context context, string assetFilePath)
        {
            using (var str = context.GetAssetStream(assetFilePath))
            {
                using (var ms = new MemoryStream())
                {
                    str.CopyTo(ms);
                    // The data is copied into a byte array so the returned Skia stream stays
                    // usable after both source streams are disposed.
                    return new SKMemoryStream(ms.ToArray());
                }
            }
        }

        public static MemoryStream GetAssetStream(this Context context, string assetFilePath)
        {
            using (var stream = context.Assets.Open(assetFilePath))
            {
                var ms = new MemoryStream();

                stream.CopyTo(ms);
                // Rewound so the caller reads from the start; the caller owns and must dispose the
                // returned stream.
                ms.Seek(0, SeekOrigin.Begin);
                return ms;
            }
        }

        public static void StartActivity(this Context ctx, System.Type t)
        {
            var intent = new Android.Content.Intent(ctx, t);
            ctx.StartActivity(intent);
        }

        public static int GetDrawableByName(this Context ctx, string name)
        {
            // Resolves through the application context. GetIdentifier returns 0 when no drawable
            // has that name, and the Dbg check only reports this; 0 is still returned.
            var resId = Application.Context.Resources.GetIdentifier(name, "drawable", Application.Context.PackageName);
            Dbg.IsTrue(resId > 0, nameof(GetDrawableByName));
            return resId;
        }

        public static int GetColorByName(this Context ctx, string name)
        {
            // Same lookup as GetDrawableByName but for color resources; 0 means not found.
            var resId = Application.Context.Resources.GetIdentifier(name, "color", Application.Context.PackageName);
            Dbg.IsTrue(resId > 0, nameof(GetColorByName));
            return resId;
        }
    }

    public static class IStorageFileProviderExtensions
    {
        public static async Task<Android.Graphics.Bitmap> GetBitmap(this IStorageFileProvider file)
        {
            var source = await BitmapDecoderFromFile.FromStorageFileProvider(file).NoSyncBack();
            return await source.Decode().NoSyncBack();
        }

        public static async Task<SkiaSharp.SKBitmap> GetSkBitmap(this IStorageFileProvider file)
        {
            // The cast assumes FromStorageFileProvider yields a BitmapDecoderFromFile; any other
            // type makes the cast throw.
            return ((BitmapDecoderFromFile) await BitmapDecoderFromFile.FromStorageFileProvider(file).NoSyncBack()).DecodeSkBitmap();
        }
    }

    public static class ImageViewExtensions
    {
        public static Android.Graphics.Bitmap GetBitmap(this Android.Widget.ImageView i)
        {
            // Null when the view is null or its drawable is not a BitmapDrawable.
            return (i?.Drawable as Android.Graphics.Drawables.BitmapDrawable)?.Bitmap;
        }
    }

    public static class MatrixExtensions
    {
        public static PointF TransformPoint(this Android.Graphics.Matrix m, PointF p)
        {
            var points = new[] { p.X, p.Y };
            // MapPoints rewrites the array in place, which is why the result is read back from it.
            m.MapPoints(points);
            return new PointF(points[0], points[1]);
        }

        public static Vector2 GetScale(this Android.Graphics.Matrix m)
        {
            var values = new float[9];
            m.GetValues(values);
            // Reads the diagonal entries of Android's row-major 3x3 matrix. These equal the x and
            // y scale only when the matrix has no rotation or skew.
            var sx = values[0];
            var sy = values[4];

            return new Vector2(sx, sy);
        }
    }

    public static class PaintExtensions
    {
        public static void SetShaderAndDisposeOld(this Android.Graphics.Paint p, Android.Graphics.Shader shader)
        {
            // The old shader is captured before the swap and disposed only after the paint holds
            // the new one.
            var oldShader = p.Shader;
            p.SetShader(shader);
            oldShader?.Dispose();
        }
    }

    public static class ActivityExtensions
    {
        public static Android.Widget.Button FindButton(this Android.App.Activity a, int id)
        {
            return a.FindViewById<Android.Widget.Button>(id);
        }

        public static Android.Widget.ImageButton FindImageButton(this Android.App.Activity a, int id)
        {
            return a.FindViewById<Android.Widget.ImageButton>(id);
        }


        public static Android.Views.ViewGroup FindViewGroupButton(this Android.App.Activity a, int id)
        {
            return a.FindViewById<Android.Views.ViewGroup>(id);
        }
    }

    public static class ColorExtensions
    {
        public static Android.Graphics.Color ToPlatformColor(this Color col)
        {
            return new Android.Graphics.Color(col.R, col.G, col.B, col.A);
        }
        public static SKColor ToSkColor(this Color col)
        {
            return new SKColor(col.R, col.G, col.B, col.A);
        }

        public static Color ToColor(this Android.Graphics.Color col)
        {
            return new Color(col.R, col.G, col.B, col.A);
        }
    }

    public static class IBrushProviderExtensions
    {
        public static Android.Graphics.Color? GetSolidColor(this IBrushProvider brush)
        {
            var solid = brush as SerializableSolidColorBrush;
            // Null for any brush that is not a solid color brush, including a null brush.
            return brush is SerializableSolidColorBrush ? (Android.Graphics.Color?)solid.Color.ToPlatformColor() : null;
        }

        public static async Task<Android.Graphics.Drawables.Drawable> GetDrawable(this IBrushProvider brush)
        {
            var imageBrush = brush as IImageBrushProvider;

            // Image brushes are checked first. The bitmap drawable is given the app's resources so
            // it uses the device's display density.
            if (imageBrush != null)
            {
                var res = Application.Context.Resources;

                return new Android.Graphics.Drawables.BitmapDrawable(res, await imageBrush.GetBitmap().NoSyncBack());
            }
            var colorBrush = brush as SerializableSolidColorBrush;
            if (colorBrush != null)
            {
                return new Android.Graphics.Drawables.ColorDrawable(colorBrush.Color.ToPlatformColor());
            }

            // Gradient brushes and unknown brush types are not supported here and throw.
            throw new ArgumentOutOfRangeException(nameof(brush));
        }

        /// <summary>
        /// Doesn't support images
        /// </summary>
        public static void SetColorOrGradientBrushForSkPaint(this IBrushProvider brush, SKPaint paint, int width, int height)
        {
            // The old shader is disposed and cleared first. Otherwise a stale gradient would
            // override the solid color set below, and the shader would leak.
            paint.Shader?.Dispose();
            paint.Shader = null;

            var solidBrush = brush as SerializableSolidColorBrush;
            if (solidBrush != null)
            {
                paint.Color = solidBrush.Color.ToSkColor();
            }
            var linearBrush = brush as SerializableLinearGradientBrush;
            if (linearBrush != null)
            {
                // The gradient is sized to width by height, following ToSkGradient's fractional
                // points. Brushes that are neither solid nor linear leave the paint with no shader
                // and its previous color.
                paint.Shader = linearBrush.ToSkGradient(width, height);
            }
        }


        public static void UpdateGradient(this IBrushProvider brush, Android.Graphics.Paint paint, int height)
        {
            paint?.Shader?.Dispose();

            // For any non-linear brush the shader is only cleared, and the paint's color is left
            // as it was.
            if ( !(brush is SerializableLinearGradientBrush))
            {
                paint?.SetShader(null);
                return;
            }
            // An opaque color keeps the paint's alpha from fading the shader's colors, since
            // Android applies paint alpha to shaders.
            paint.Color = Android.Graphics.Color.Black;
            var gb = (SerializableLinearGradientBrush)brush;

            // Colors become packed ARGB ints, index-aligned with the offsets on the next line.
            var cs = gb.GradientStops.Select(g => g.Color.ToPlatformColor().ToArgb()).ToArray();
            var ps = gb.GradientStops.Select(g => (float)g.Offset).ToArray();

            // The gradient always runs vertically from y=0 to the given height and repeats beyond
            // it; the brush's own start and end points are not used.
            paint.SetShader(new Android.Graphics.LinearGradient(0, 0, 0, height, cs, ps, Android.Graphics.Shader.TileMode.Repeat));
        }

        public static async Task<Android.Graphics.Bitmap> GetBitmap(this IBrushProvider brush)
        {
            var imageBrush = brush as IImageBrushProvider;
            var folderKeyBrush = brush as SerializableImageBrushFromFolderKey;
            // Non-image brushes, including null, throw. The resolution order then matches
            // GetSKBitmap.
            if (imageBrush == null)
            {
                throw new ArgumentOutOfRangeException(nameof(brush));
            }
            var switchable = imageBrush as SerializableSwitchableImageBrush;
            if (switchable?.CurrentBrushProvider != null)
            {
                return await GetBitmapFromImageBrush(switchable.CurrentBrushProvider).NoSyncBack();
            }
            if (folderKeyBrush != null)
            {
                return await GetBitmapFromImageBrush(folderKeyBrush).NoSyncBack();
            }
            var src = new BitmapDecoderFromFile(await imageBrush.GetImageFile().NoSyncBack());
            src.MaxDecodePixelWidth = imageBrush.DecodePixelWidth;
            src.MaxDecodePixelHeight = imageBrush.DecodePixelHeight;
            return await src.Decode().NoSyncBack();
        }

        public static async Task<Android.Graphics.Bitmap> GetBitmapFromImageBrush(this IImageBrushProvider brush)
        {
            using (new PerformanceTester("GET BITMAP"))
            {
                return await new BitmapDecoderFromFile(await brush.GetImageFile().NoSyncBack()) { MaxDecodePixelWidth = brush.DecodePixelWidth, MaxDecodePixelHeight = brush.DecodePixelHeight }.Decode().NoSyncBack();
            }
        }

        /// <summary>
        /// A null tile mode means Clamp. The returned paint always uses fill style.
        /// </summary>
        public static Android.Graphics.Paint GetPaint(this IBrushProvider brush, Android.Graphics.Shader.TileMode imageTileMode=null)
        {
            var solid = brush as SerializableSolidColorBrush;
            Android.Graphics.Paint p = null;
            if (solid != null)
            {
                p = new Android.Graphics.Paint { Color = solid.Color.ToPlatformColor() };
            }
            var imageProvider = brush as IImageBrushProvider;
            if (imageProvider != null)
            {
                p = new Android.Graphics.Paint(Android.Graphics.PaintFlags.AntiAlias);
                var tileMode = imageTileMode ?? Android.Graphics.Shader.TileMode.Clamp;
                // Blocks the calling thread until the image is decoded. WaitAndUnwrapException
                // rethrows the original exception rather than an AggregateException.
                p.SetShader(new Android.Graphics.BitmapShader(imageProvider.GetBitmap().WaitAndUnwrapException(), tileMode, tileMode));
            }

            // Reached when the brush is neither a solid color nor an image, for example a
            // gradient.
            if (p == null)
            {
                throw new ArgumentOutOfRangeException();
            }
            p.SetStyle(Android.Graphics.Paint.Style.Fill);
            return p;
        }

    }
}
