/*
 * Binds collage states to grid cells, each drawn by a thumbnail drawer that shares one paint
 * provider, and reports taps with the tapped view and its position. The position is written into
 * the cell view's Id on each bind and read back from the Id on click.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Collage.CanvasDrawers;
using Phototastic.Common.CollageModel.CollageState.Collage;
using PhototasticAndroid.Controls.CanvasDrawers;
using PhototasticAndroid.Screens.CollageSelection.ViewHolders;

namespace PhototasticAndroid.Screens.CollageSelection.Adapters
{
    /// <summary>
    /// The variations of a template as a grid of squares as wide as their column (CollageVariationSelectionActivity);
    /// CollageTemplateVariationsAdapter shows templates in a row of squares as high as the row.
    /// </summary>
    public class TemplateVariationsAdapter : RecyclerView.Adapter
    {
        private readonly List<CollageState> _templates;
        /// <summary>
        /// One provider is shared by every drawer created during binding.
        /// </summary>
        private readonly TileCollageThumbnailDrawerPaintProvider _collagePaintProvider = new TileCollageThumbnailDrawerPaintProvider();

        public override int ItemCount => _templates.Count;

        public Action<View, int> OnItemSelectedAction { get; set; }

        // the variations of a template that was chosen already: none of them is locked
        public TemplateVariationsAdapter(RecyclerView recyclerView, List<CollageState> templates, bool removeFirstItemLock = false)
        {
            _templates = templates;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is TemplateVariationsAdapterViewHolder viewHolder)
            {
                var layout = viewHolder.Layout;
                // Unsubscribing before subscribing leaves exactly one handler on a recycled cell;
                // otherwise a tap would fire once for each time it was bound.
                layout.Click -= OnTemplateClick;
                layout.Click += OnTemplateClick;
                // The drawer is replaced on each bind so a recycled cell draws the template of its
                // new position.
                layout.CanvasDrawer = new CollageThumbnailDrawer(_templates[position], _collagePaintProvider, 0.0125f, false);
                layout.Id = position;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_template_variation, parent, false);
            var viewHolder = new TemplateVariationsAdapterViewHolder(itemView);
            // The border background is set once per created holder, not on each bind.
            viewHolder.Layout.SetBackgroundResource(Resource.Drawable.white_border);
            return viewHolder;
        }

        private void OnTemplateClick(object sender, EventArgs eventArgs)
        {
            if (sender is View view)
            {
                OnItemSelectedAction?.Invoke(view, view.Id);
            }
        }
    }
}
