/*
 * Single-level grid of collage thumbnails. Its square layouts are built in code with a white
 * border. Binding attaches one cached drawer per position, and the first item's lock badge can be
 * suppressed with removeFirstItemLock. On a tap, the handler asks the RecyclerView for the child's
 * adapter position and passes the view and its CollageState to OnItemSelectedAction.
 */
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Collage.CanvasDrawers;
using Phototastic.Common.CollageModel.CollageState.Collage;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Controls.CanvasDrawers;
using PhototasticAndroid.Environment;
using System;
using System.Collections.Generic;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Extensions;

namespace PhototasticAndroid.Screens.CollageSelection
{
    public class CollageSelectionAdapter : RecyclerView.Adapter
    {
        private readonly List<CollageState> _templates;
        private readonly bool _removeFirstItemLock;
        private readonly RecyclerView _recyclerView;
        private readonly TileCollageThumbnailDrawerPaintProvider _collagePaintProvider;

        public override int ItemCount => _templates.Count;
        public Action<View, CollageState> OnItemSelectedAction { get; set; }
        /// <summary>
        /// One drawer per position, filled through GetOrSet in OnBindViewHolder with a factory for
        /// that position.
        /// </summary>
        private readonly Dictionary<int, CollageThumbnailDrawer> _drawers = new Dictionary<int, CollageThumbnailDrawer>();

        public CollageSelectionAdapter(RecyclerView recyclerView, List<CollageState> templates, bool removeFirstItemLock = false)
        {
            _templates = templates;
            _removeFirstItemLock = removeFirstItemLock;
            _recyclerView = recyclerView;
            _collagePaintProvider = new TileCollageThumbnailDrawerPaintProvider();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as SimpleViewHolder;
            //Important
            holder.IsRecyclable = false;
            if (viewHolder != null)
            {
                SquareLayoutBasedOnWidth layout = (SquareLayoutBasedOnWidth)viewHolder.ItemView;
                var template = _templates[position];

                // Unsubscribing first stops a rebound layout from carrying two click handlers.
                layout.Click -= OnCollageTemplateClick;
                layout.Click += OnCollageTemplateClick;

                var showLock = AppEnvironment.Current.PurchaseHelper.ShouldShowLockForCollageWithNumTiles(_templates[position].TileStates.Count);

                // With removeFirstItemLock true, position 0 always gets false; position 1 keeps
                // the helper's answer. With the flag false, every position keeps it.
                showLock = (position != 0 || !_removeFirstItemLock) && showLock;
                // The factory captures this bind's template and showLock.
                layout.CanvasDrawer = _drawers.GetOrSet(position, () => new CollageThumbnailDrawer(template, _collagePaintProvider, 0.0125f, showLock));
                layout.Id = position;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Created directly rather than inflated from a layout resource, so ItemView is the
            // square layout itself.
            SquareLayoutBasedOnWidth layout = new SquareLayoutBasedOnWidth(AppEnvironment.Context);
            layout.SetViewGroup_MatchParent_Size();
            layout.SetBackgroundResource(Resource.Drawable.white_border);
            return new SimpleViewHolder(layout);
        }

        private void OnCollageTemplateClick(object sender, EventArgs eventArgs)
        {
            var mosaicView = sender as View;
            if (mosaicView == null)
                return;
            if (OnItemSelectedAction != null)
            {
                // The position comes from the RecyclerView, not from the Id set during binding.
                int position = _recyclerView.GetChildAdapterPosition((View)sender);
                var item = _templates[position];
                OnItemSelectedAction(mosaicView, item);
            }
        }
    }
}
