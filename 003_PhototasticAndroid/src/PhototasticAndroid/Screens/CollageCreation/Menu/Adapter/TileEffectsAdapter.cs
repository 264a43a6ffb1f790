/*
 * Lists filters as thumbnails of one source bitmap, each rendered with its own filter, and reports
 * the filter the user taps. Thumbnail views are created lazily per position, cached in a
 * dictionary and moved into whichever view holder binds that position, so scrolling back reuses a
 * rendered thumbnail. A tap records the selected index, invokes the callback, refreshes the old
 * and new items so their style changes, and scrolls the list. Disposing detaches and disposes
 * every cached thumbnail.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Imaging.Effect.Filter;
using Phototastic.Common.Android.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;
using SkiaEffectsTest;
using SkiaSharp;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    /// <summary>
    /// The filters of one group as thumbnails of the tile's photo with the filter applied; tapping one applies it.
    /// </summary>
    public class TileEffectsAdapter : RecyclerView.Adapter
    {
        private readonly RecyclerView _recyclerView;
        private readonly SKBitmap _thumbnail;
        private readonly Action<FilterDescription> _effectSelected;
        private readonly List<FilterDescription> _effects;

        // a thumbnail renders its filter once, so each is kept and moved into whichever holder shows its position
        private readonly Dictionary<int, EffectThumbnailViewBasedOnHeight> _thumbnailViews = new Dictionary<int, EffectThumbnailViewBasedOnHeight>();
        /// <summary>
        /// -1 means nothing is selected yet, so no item gets the selected style.
        /// </summary>
        private int _lastSelectedIndex = -1;

        public override int ItemCount => _effects.Count;

        public TileEffectsAdapter(RecyclerView recyclerView, SKBitmap thumbnail, Action<FilterDescription> effectSelected, List<FilterDescription> effects)
        {
            _recyclerView = recyclerView;
            _thumbnail = thumbnail;
            _effectSelected = effectSelected;
            _effects = effects;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.tile_effects_adapter_layout, parent, false);
            return new TileEffectsAdapterViewHolder(itemView, OnClick);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var vh = (TileEffectsAdapterViewHolder)viewHolder;

            // The cache is keyed by position, so the filter at a position must stay the same while
            // this adapter lives.
            if (!_thumbnailViews.TryGetValue(position, out var thumbnailView))
            {
                thumbnailView = new EffectThumbnailViewBasedOnHeight(_thumbnail, _effects[position]);
                thumbnailView.SetViewGroup_MatchParent_Size();
                _thumbnailViews[position] = thumbnailView;
            }

            if (thumbnailView.Parent != vh.Container)
            {
                // This clears the thumbnail that a recycled holder showed for its previous
                // position.
                vh.Container.RemoveAllViews();
                (thumbnailView.Parent as ViewGroup)?.RemoveView(thumbnailView);
                // A view can have only one parent, so it was first detached from any other holder.
                vh.Container.AddView(thumbnailView);
            }

            vh.SetStyle(position == _lastSelectedIndex);
        }

        private void OnClick(AdapterClickEventArgs args)
        {
            // Positions outside the list are ignored.
            if (args.Position < 0 || args.Position >= _effects.Count)
                return;

            var previous = _lastSelectedIndex;
            _lastSelectedIndex = args.Position;
            _effectSelected?.Invoke(_effects[args.Position]);

            // When the same item is tapped again, it is notified twice, which is harmless.
            if (previous >= 0)
                NotifyItemChanged(previous);
            NotifyItemChanged(_lastSelectedIndex);
            _recyclerView.ScrollIfMoreItemsToShowFromSelectedItem(_lastSelectedIndex);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var thumbnailView in _thumbnailViews.Values)
                {
                    (thumbnailView.Parent as ViewGroup)?.RemoveView(thumbnailView);
                    thumbnailView.Dispose();
                }
                _thumbnailViews.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
