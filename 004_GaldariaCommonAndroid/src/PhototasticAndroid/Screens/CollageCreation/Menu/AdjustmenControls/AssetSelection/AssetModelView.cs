/*
 * Shows one asset tile in one of two ways. Brush colors and gradients, and SVG tile masks, are
 * painted on the view's own canvas through CanvasDrawer. Thumbnail images are loaded by Glide into
 * a child ImageView. That ImageView is created on demand and removed again, and SetWillNotDraw is
 * switched with it, so the view's own drawing runs only while no image child exists. Asset stays
 * null until a load has been set up, which lets the adapter compare it with the asset it wants. A
 * progress spinner sits in the ImageView while nothing is bound.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load;
using Bumptech.Glide.Request;
using Phototastic.Common.Environment;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Imaging.Svg.Proto;
using Galdaria.Common.Portable.InAppStore.Assets;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.SelectAsset;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.AssetSelection
{
    public class AssetModelView : CanvasDrawableViewGroup
    {
        private int _measureCount;
        /// <summary>
        /// Non-null exactly while the spinner is showing; ShowProgress uses it as its flag.
        /// </summary>
        private CircularProgressDrawable _circularProgressDrawable;
        public int MarginInPixel { get; set; } = 0;
        /// <summary>
        /// Width-to-height ratio applied in OnMeasure; the default 1 gives square tiles.
        /// </summary>
        public float Aspect { get; set; } = 1.0f;
        public ImageView ImageView { get; private set; }
        public AssetModel Asset { get; private set; }

        public Orientation Orientation { get; set; } = Orientation.Vertical;

        public AssetModelView() : base(Android.App.Application.Context)
        {
        }

        /// <summary>
        /// Showing twice is a no-op. Hiding stops the animation and removes the whole ImageView,
        /// including any image Glide put in it.
        /// </summary>
        public void ShowProgress(bool show)
        {
            if (show)
            {
                if (_circularProgressDrawable == null)
                {
                    this.AddImageView();
                    _circularProgressDrawable = new CircularProgressDrawable(Android.App.Application.Context)
                    {
                        StrokeWidth = 5f,
                        CenterRadius = 30f
                    };
                    _circularProgressDrawable.Start();
                    ImageView.SetImageDrawable(_circularProgressDrawable);
                }
            }
            else
            {
                _circularProgressDrawable?.Stop();
                _circularProgressDrawable = null;
                this.RemoveImageView();
            }
        }

        /// <summary>
        /// Returns early when the asset is unchanged. Otherwise it clears the spinner and the old
        /// drawer, and only a BrushProviderAsset ends with Asset set. Any other type leaves Asset
        /// null, which is the signal the adapter uses to call SetAssetAsync.
        /// </summary>
        public void SetAsset(AssetModel asset)
        {
            if (asset == this.Asset)
            {
                return;
            }

            ShowProgress(false);

            // Cleared first so that an unhandled type or a failed load leaves Asset null rather
            // than pointing at the previous asset.
            Asset = null;
            (this.CanvasDrawer as IDisposable)?.Dispose();
            this.CanvasDrawer = null;
            if (asset is BrushProviderAsset brushAsset)
            {
                this.CanvasDrawer = new ColorOrGradientAssetCanvasDrawer(brushAsset.Content, 0);
                Asset = asset;
                this.RemoveImageView();
                this.SetWillNotDraw(false);
            }
        }

        public async Task SetAssetAsync(AssetModel asset)
        {
            if (asset == this.Asset)
            {
                return;
            }

            ShowProgress(false);

            Asset = null;
            (CanvasDrawer as IDisposable)?.Dispose();
            CanvasDrawer = null;
            var assetName = string.Empty;
            try
            {
                // The tile-mask check and the image checks are separate ifs. A tile mask that is
                // not an image asset falls to the final else, which removes the ImageView so the
                // SVG drawer paints.
                if (asset is TileMaskAsset tileMaskAsset)
                {
                    assetName = tileMaskAsset.Mask.RelativePath;
                    SvgModel svg = await SvgModel.GetFromFile(tileMaskAsset.Mask.FullPath);
                    this.CanvasDrawer = new SvgModelCanvasDrawer(svg);
                }
                if (asset is ServerImageAsset serverAsset)
                {
                    // LoadImage is not awaited because Glide loads in the background. Asset is
                    // therefore set as soon as the request starts, not when the picture arrives.
                    LoadImage(serverAsset.ThumbnailUrl);
                }
                else if (asset is ImageAsset localAsset)
                {
                    LoadImage(localAsset.ThumbnailPath);
                }
                else
                {
                    RemoveImageView();
                }

                Asset = asset;
            }
            catch (Exception ex)
            {
                // assetName is only filled for tile masks, so other failures log an empty name.
                CommonAppEnvironment.Current.Analytics.LogAssetLoadFail(assetName, ex);
                await CommonAppEnvironment.Current.UserMessageService.ShowSomethingWentWrong($"Sorry, but something went wrong :(");
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                // Exceptions thrown while drawing are logged through Dbg instead of propagating
                // out of the draw pass.
                base.OnDraw(canvas);
            }
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex, "OnDraw");
            }
        }

        /// <summary>
        /// Takes one side from the parent and derives the other from Aspect. For a horizontal cell
        /// given width 200 with Aspect 2, the tile is 200×100. For a vertical cell given height 150
        /// with Aspect 1.5, it is 225×150. The base measure then runs again with those exact sizes.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            var wantedWidth = MeasuredWidth;
            var wantedHeight = (int)(wantedWidth / Aspect);

            if (Orientation == Orientation.Vertical)
            {
                wantedHeight = MeasureSpec.GetSize(heightMeasureSpec);
                wantedWidth = (int)(wantedHeight * Aspect);
            }

            SetMeasuredDimension(wantedWidth, wantedHeight);

            // force height and width...never trust that things worked out or back from the OS is what you've asked.
            var measuredWidthSpec = MeasureSpec.MakeMeasureSpec(wantedWidth, MeasureSpecMode.Exactly);
            var measuredHeightSpec = MeasureSpec.MakeMeasureSpec(wantedHeight, MeasureSpecMode.Exactly);
            base.OnMeasure(measuredWidthSpec, measuredHeightSpec);
            SetMeasuredDimension(wantedWidth, wantedHeight);
        }

        /// <summary>
        /// Disposes the drawer and drops the image child only on explicit disposal, after the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                (CanvasDrawer as IDisposable)?.Dispose();
                CanvasDrawer = null;
                this.RemoveImageView();
            }
        }

        /// <summary>
        /// Accepts either a URL or a local path, as both callers above show. FitCenter scales the
        /// image to fit inside the tile keeping its proportions, and ARGB_8888 asks for full-colour
        /// decoding.
        /// </summary>
        public void LoadImage(string imageUrl)
        {
            this.AddImageView();
            Glide.With(Android.App.Application.Context).Load(imageUrl).Apply(new RequestOptions().FitCenter().Format(DecodeFormat.PreferArgb8888)).Into(ImageView);
        }

        /// <summary>
        /// Reuses an existing child, resets its Alpha to fully opaque, and turns off the view's own
        /// drawing.
        /// </summary>
        private void AddImageView()
        {
            if (ImageView == null)
            {
                ImageView = new ImageView(Android.App.Application.Context);
                ImageView.SetViewGroup_MatchParent_Size();
                AddView(ImageView);
            }

            ImageView.Alpha = 1;
            this.SetWillNotDraw(true);
        }

        /// <summary>
        /// Does nothing when there is no child. Otherwise it re-enables own drawing so CanvasDrawer
        /// content shows.
        /// </summary>
        private void RemoveImageView()
        {
            if (ImageView == null)
            {
                return;
            }

            this.RemoveView(ImageView);
            ImageView?.Dispose();
            ImageView = null;
            this.SetWillNotDraw(false);
        }
    }
}
