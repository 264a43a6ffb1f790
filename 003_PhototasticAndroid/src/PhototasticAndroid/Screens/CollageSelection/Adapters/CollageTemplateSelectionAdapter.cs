/*
 * Outer vertical list of collage template groups, one row per CollageGroupViewModel. Binding a row
 * hands the group's items and title to the row's view holder, which builds its own inner list.
 * Taps in any row come back through ItemSelected and go on to the delegate given to the
 * constructor.
 */
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using PhototasticAndroid.Screens.CollageSelection.ViewHolders;
using PhototasticAndroid.Screens.CollageSelection.ViewModels;
using System;
using System.Collections.ObjectModel;

namespace PhototasticAndroid.Screens.CollageSelection.Adapters
{
    public class CollageTemplateSelectionAdapter : RecyclerView.Adapter
    {
        private readonly ObservableCollection<CollageGroupViewModel> _allGroups;
        private readonly Action<CollageItemViewModel> _itemSelected;

        /// <summary>
        /// The count is read live from the collection passed in, which is the view model's own
        /// AllGroups and not a copy.
        /// </summary>
        public override int ItemCount => _allGroups.Count;

        public CollageTemplateSelectionAdapter(ObservableCollection<CollageGroupViewModel> allGroups, Action<CollageItemViewModel> itemSelected)
        {
            _allGroups = allGroups;
            _itemSelected = itemSelected;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var galleryViewModel = _allGroups[position];
            var viewHolder = holder as CollageTemplateSelectionAdapterViewHolder;
            // A holder of any other type is skipped, so that row stays unbound.
            viewHolder?.BindTemplates(galleryViewModel.Items, galleryViewModel.Title);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var layoutResId = Resource.Layout.row_collage_selection_row;
            var itemView = Android.Views.LayoutInflater.From(parent.Context).Inflate(layoutResId, parent, false);
            // Passing ItemSelected, not the raw delegate, keeps every row calling back through
            // this adapter.
            CollageTemplateSelectionAdapterViewHolder viewHolder = new CollageTemplateSelectionAdapterViewHolder(itemView, ItemSelected);
            return viewHolder;
        }

        private  void ItemSelected(CollageItemViewModel collageItemViewModel)
        {
            // With a null delegate, taps are ignored.
            _itemSelected?.Invoke(collageItemViewModel);
        }
    }
}
