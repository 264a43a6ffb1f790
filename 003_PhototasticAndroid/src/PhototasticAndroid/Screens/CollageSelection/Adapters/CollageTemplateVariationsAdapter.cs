/*
 * Inner horizontal list showing one collage thumbnail per CollageState. Binding gives each
 * holder's square layout a new CollageThumbnailDrawer, with the lock flag asked of the purchase
 * helper by tile count. It also writes the item's position into the layout's Id. The click handler
 * reads that Id back and reports the tapped view and position through OnItemSelectedAction.
 */
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.CollageModel.CollageState.Collage;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Controls.CanvasDrawers;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageSelection.ViewHolders;
using PhototasticAndroid.Screens.CollageSelection.ViewModels;
using System;
using System.Collections.Generic;
using Phototastic.Common.Android.Collage.CanvasDrawers;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Extensions;

namespace PhototasticAndroid.Screens.CollageSelection.Adapters
{
    public class CollageTemplateVariationsAdapter : RecyclerView.Adapter
    {
        private readonly List<CollageState> _templates;

        public override int ItemCount => _templates.Count;

        public Action<View, int> OnItemSelectedAction { get; set; }

        public CollageTemplateVariationsAdapter(RecyclerView recyclerView, List<CollageState> templates, bool removeFirstItemLock = false)
        {
            _templates = templates;
            SquareLayoutBasedOnHeight layout = new SquareLayoutBasedOnHeight(AppEnvironment.Context);
            layout.SetBackgroundResource(Resource.Drawable.white_border);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders are marked non-recyclable, so a layout keeps the drawer and Id set for its
            // position.
            var viewHolder = holder as CollageTemplateVariationsAdapterViewHolder;
            //Important
            holder.IsRecyclable = false;
            if (viewHolder != null)
            {
                SquareLayoutBasedOnHeight layout = (SquareLayoutBasedOnHeight) viewHolder.Layout;
                var template = _templates[position];

                // Removing before adding keeps one handler on a layout that is bound again;
                // otherwise a single tap would fire the callback twice.
                layout.Click -= OnCollageTemplateClick;
                layout.Click += OnCollageTemplateClick;
                
                // A fresh drawer is built on every bind, so the lock flag reflects the purchase
                // state at that moment.
                layout.CanvasDrawer = new CollageThumbnailDrawer(template, new TileCollageThumbnailDrawerPaintProvider(), 0.0125f,
                    AppEnvironment.Current.PurchaseHelper.ShouldShowLockForCollageWithNumTiles(template.TileStates.Count));
                // The Id carries the position to OnCollageTemplateClick; the third thumbnail gets
                // Id 2 and is reported as position 2.
                layout.Id = position;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_collage_selection_variation, parent, false);
            CollageTemplateVariationsAdapterViewHolder viewHolder = new CollageTemplateVariationsAdapterViewHolder(itemView);
            viewHolder.Layout.SetViewGroup_MatchParent_Size();

            return viewHolder;
        }

        private void OnCollageTemplateClick(object sender, EventArgs eventArgs)
        {
            var mosaicView = sender as View;
            if (mosaicView == null)
                return;
            // Without an assigned action, clicks do nothing.
            if (OnItemSelectedAction != null)
            {
                int position = mosaicView.Id;
                OnItemSelectedAction(mosaicView, position);
            }
        }
    }
}
