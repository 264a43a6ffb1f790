/*
 * Lists collage templates as recycler rows. Each row draws a thumbnail of its collage state and
 * shows a lock icon when the purchase helper says a collage with that many tiles should be locked.
 * Clicking a row asks the recycler to scroll from that position and works out the lock state
 * again. It then passes the collage and the lock flag to ItemClick, so the caller decides what a
 * locked template does. Finally it remembers the position and rebinds all rows to move the
 * highlight.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Collage.CanvasDrawers;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Environment;
using PhototasticAndroid.Controls.CanvasDrawers;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class ChooseTemplateViewAdapter : RecyclerView.Adapter
    {
        private readonly List<CollageState> _normalCollages;
        private RecyclerView _recyclerView;
        private readonly ICollageThumbnailDrawerPaintProvider _collagePaintProvider;

        public event Action<CollageState, bool> ItemClick;
        /// <summary>
        /// A value of -1 means no row is highlighted until the first click.
        /// </summary>
        private int _lastSelectedIndex = -1;

        public ChooseTemplateViewAdapter(RecyclerView recyclerView, List<CollageState> normal, ICollageThumbnailDrawerPaintProvider collagePaintProvider, Action<CollageState, bool> itemClick)
        {
            _recyclerView = recyclerView;
            _collagePaintProvider = collagePaintProvider;
            this._normalCollages = normal;
            ItemClick = itemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.ChooseTemplateViewItem, parent, false);

            var viewHolder = new ChooseTemplateViewAdapterViewHolder(itemView, OnClick);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            // A null list binds nothing; ItemCount reports 0 in that case.
            if (_normalCollages == null) return;

            var item = this._normalCollages[position];
            var holder = viewHolder as ChooseTemplateViewAdapterViewHolder;

            // The lock depends only on the collage's tile count. It is computed before the holder
            // check, so the call is made even for a holder of the wrong type.
            var shouldShowLockForCollageWithNumTiles = CommonAppEnvironment.Current.PurchaseHelper
                .ShouldShowLockForCollageWithNumTiles(item.TileStates.Count);

            if (holder == null) return;
            // A new drawer is created on each bind, so a recycled row never keeps drawing the
            // collage it showed before.
            holder.AspectRatioContainer.CanvasDrawer = new CollageThumbnailDrawer(item, _collagePaintProvider, 0.033333335f, false);
            holder.SetStyle(_lastSelectedIndex == position);
            // The row's content description is the holder's position at bind time, as text.
            holder.AspectRatioContainer.ContentDescription = holder.AdapterPosition.ToString();

            holder.PremiumImageView.SetVisibility(shouldShowLockForCollageWithNumTiles);
        }

        public override int ItemCount => _normalCollages?.Count ?? 0;

        void OnClick(AdapterClickEventArgs args)
        {
            try
            {
                _recyclerView?.ScrollIfMoreItemsToShowFromSelectedItem(args.Position);

                // The lock flag is computed again at click time rather than taken from the bind,
                // so it reflects the purchase state at the moment of the click.
                var shouldShowLockForCollageWithNumTiles = CommonAppEnvironment.Current.PurchaseHelper
                    .ShouldShowLockForCollageWithNumTiles(_normalCollages[args.Position].TileStates.Count);
                // The handlers receive the lock flag but are still called for locked templates.
                ItemClick?.Invoke(_normalCollages[args.Position], shouldShowLockForCollageWithNumTiles);
                _lastSelectedIndex = args.Position;
                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                // A stale position or a failing handler is logged and swallowed, and the
                // highlighted row stays the same.
                Dbg.BreakAndLog(e, nameof(OnClick));
            }

        }
    }
}
