/*
 * Applies filter effects to the image of the selected tile and shows a live preview. The
 * constructor keeps an unfiltered copy and an output copy of the tile bitmap, plus a thumbnail
 * about 200 pixels in size; without a tile image, GetView shows a "not available" label.
 * ReplaceAssetContainers groups the effects into tabs and sizes the per-tab view arrays, so it
 * must run before tab views are built or Dispose runs. SetEffect redraws the tile bitmap in place
 * from the unfiltered copy. Closed releases the lists, commits the last output through the image
 * handler if a filter was tried, and frees the bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Util;
using Android.Views;
using Android.Widget;
using Phototastic.Common.Android.Extensions;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using Phototastic.Common.Android.Imaging;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using AndroidX.RecyclerView.Widget;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Uap.Imaging.Effects;
using Galdaria.Imaging.Effect.Filter;
using SkiaSharp;
using Phototastic.Common.ProductAssets;
using System.Collections.ObjectModel;
using System.IO;
using Phototastic.Common.Environment;
using PhototasticAndroid.Controls;
using Galdaria.Common.Portable.Profiling;
using SkiaEffectsTest;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class TileFilterAdjustmentControl : AssetContainerControlBase
    {
        #region ### Privates ###

        private readonly CollageController _collageController;
        private readonly IEffectSelectorViewModelImageHandler _imageHandler;
        /// <summary>
        /// Effect groups in tab order; the index matches the tab position passed to
        /// GetSelectedContainerView.
        /// </summary>
        private readonly List<Tuple<string, List<FilterDescription>>> _grouped = new List<Tuple<string, List<FilterDescription>>>();
        /// <summary>
        /// Unfiltered copy that every effect starts from, so effects replace each other instead of
        /// stacking.
        /// </summary>
        private SKBitmap _original;
        /// <summary>
        /// Copy of the last filtered result, which is handed to the image handler on close.
        /// </summary>
        private SKBitmap _outputImage;
        private SKBitmap _thumbnail;
        /// <summary>
        /// Set when an effect is attempted and never reset, so Closed commits the output even if
        /// that attempt failed.
        /// </summary>
        private bool _isFilterApplied;
        private RecyclerView[] _recyclerViews;
        private TileEffectsAdapter[] _adapters;
        private readonly IsDisposedHelper _isDisposed = new IsDisposedHelper();

        private SKBitmap Bitmap => TileBrush?.Bitmap;
        private TileBrush TileBrush => (TileBrush)TileControl?.TileBrush;

        /// <summary>
        /// The chain gives null when no tile with an image brush is selected, which turns Bitmap
        /// and TileBrush into null as well.
        /// </summary>
        private TileControl TileControl => (TileControl)_collageController?.SelectedTileWithImageBrush?.Control;

        #endregion

        #region ### Construction ###

        public TileFilterAdjustmentControl(CollageController collageController, IEffectSelectorViewModelImageHandler imageHandler) : 
            base(collageController, 0, true)
        {
            _collageController = collageController;
            _imageHandler = imageHandler;
            // The handler is initialised before the bitmaps are copied.
            _imageHandler.Init(_collageController);

            // Two separate copies: one stays unfiltered, and the other is replaced by each filter
            // result.
            _original = Bitmap?.Copy();
            _outputImage = Bitmap?.Copy();

            // Leaves the thumbnail null when there was no bitmap, which makes GetView return the
            // label.
            SetThumbnail();
        }

        #endregion

        #region ### Overriden methods ###

        public override View GetView()
        {
            return _thumbnail == null ?
                GetNotAvailableTextView() : base.GetView();
        }

        public View GetNotAvailableTextView()
        {
            var label = new TextView(global::Android.App.Application.Context)
            {
                Text = "Sorry, that's not available for your selection",
                Gravity = GravityFlags.Center
            };

            label.SetTextColor(PhototasticAndroid.Environment.AndroidHelper.GetColor(Resource.Color.Foreground));
            label.SetTextSize(ComplexUnitType.Px, PhototasticAndroid.Environment.AndroidHelper.GetDimensionPixelSize(Resource.Dimension.header_big_ratio));
            label.SetViewGroup_MatchParent_Size();
            label.SetPadding(10, 10, 10, 10);

            return label;
        }

        protected override View GetSelectedContainerView(int position)
        {
            var recyclerView = new RecyclerView(global::Android.App.Application.Context);
            recyclerView.SetAssetRecyclerView();

            // Every entry in a tab previews its effect on the shared thumbnail.
            var adapter = new TileEffectsAdapter(recyclerView, _thumbnail, SetEffect, _grouped[position].Item2);
            recyclerView.SetAdapter(adapter);

            // Kept so Dispose can reset and release the views of each tab that was opened.
            _recyclerViews[position] = recyclerView;
            _adapters[position] = adapter;

            return recyclerView;
        }

		public override void ReplaceAssetContainers()
        {
            var source = new ObservableCollection<Phototastic.Common.ProductAssets.IAssetContainer>();
            // GroupBy keeps the order in which each group name first appears in the effect list.
            foreach (var group in FilterEffects.Effects.GroupBy(e => e.GroupName))
            {
                var assetContainerViewModel = new AssetContainerViewModel(new AssetContainer { Name = group.Key });
                source.Add(assetContainerViewModel);
                _grouped.Add(new Tuple<string, List<FilterDescription>>(group.Key, group.ToList()));
            }

            // One slot per group; slots are filled only as tabs are opened and stay null
            // otherwise.
            _recyclerViews = new RecyclerView[_grouped.Count];
            _adapters = new TileEffectsAdapter[_grouped.Count];

            ReplaceAssetContainers(source);
        }

        public override async void Closed()
        {
            // Lists and adapters are released first; the bitmaps are still needed for the commit
            // below.
            Dispose();
            if (_isFilterApplied)
            {
                await _imageHandler.SetFullSizeEffectResult(_outputImage);
                Phototastic.Common.Environment.CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint();
            }

            // Each bitmap is disposed and its field set to null, so this code does not use it
            // again.
            _original?.Dispose();
            _original = null;

            _thumbnail?.Dispose();
            _thumbnail = null;

            _outputImage?.Dispose();
            _outputImage = null;

            base.Closed();
        }
        #endregion

        #region ### Privates ###

        private void SetThumbnail()
        {
            if (_original != null)
            {
                // A 400 by 300 image gives a ratio of 1.333, which is passed on with 200 to choose
                // the thumbnail size.
                float ratio = (float)_original.Width / (float)_original.Height;
                var thumbSize = AspectUtil.GetWithAtLeastThatSize(ratio, 200);
                _thumbnail = _original.Resize(new SKImageInfo((int)thumbSize.Width, (int)thumbSize.Height), SKFilterQuality.Medium);
            }
        }

        private async void SetEffect(FilterDescription filterDescription)
        {
            // Does nothing when no tile is selected, and in that case the applied flag stays
            // unchanged.
            if (TileControl == null) return;

            try
            {
                _isFilterApplied = true;
                // The canvas draws straight into the tile's own bitmap, so the tile shows the
                // result once it redraws.
                using (var canvas = new SKCanvas(Bitmap))
                using (var applier = new SkImageFilterHelper(_original, filterDescription))
                using (var paint = new SKPaint { ImageFilter = await applier.CreateFilter() })
                {
                    // Always draws from the unfiltered original, stretched to the full size of the
                    // tile bitmap.
                    canvas.DrawBitmap(_original, SKRect.Create(Bitmap.Width, Bitmap.Height), paint);

                    TileControl.Redraw();
                    // The new copy is taken before the old one is disposed, so the field never
                    // holds a disposed bitmap.
                    var previousOutput = _outputImage;
                    _outputImage = Bitmap?.Copy();
                    previousOutput?.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown; the tile keeps whatever had been drawn
                // before the failure.
                Dbg.BreakAndLog(ex);
            }
        }

        public void Dispose()
        {
            base.Dispose();

            _isDisposed.CheckIsDisposedAndSet();
            // Needs the arrays from ReplaceAssetContainers; tabs that were never opened leave null
            // slots, which the null-conditional calls skip.
            foreach (var recyclerView in _recyclerViews)
            {
                // Each list is scrolled back to its first entry before its view is disposed.
                recyclerView?.GetLayoutManager()?.ScrollToPosition(0);
                recyclerView?.Dispose();
            }

            foreach (var adapter in _adapters)
            {
                adapter?.NotifyDataSetChanged();
                adapter?.Dispose();
            }
        }

        #endregion
    }
}
