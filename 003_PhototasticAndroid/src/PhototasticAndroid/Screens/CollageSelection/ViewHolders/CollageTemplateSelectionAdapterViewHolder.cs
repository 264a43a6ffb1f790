/*
 * Row holder for the outer template list, holding a header and a nested RecyclerView.
 * BindTemplates sets the title and replaces the inner list with a new
 * CollageTemplateVariationsAdapter built from the items' collage states. An inner tap maps its
 * position back to the matching item, invokes the selection callback and then plays the selection
 * animation on the tapped view.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageSelection.Adapters;
using PhototasticAndroid.Screens.CollageSelection.ViewModels;
using System;
using System.Linq;
using Android.Widget;
using Phototastic.Common.Android.Extensions;
using System.Collections.ObjectModel;
using Phototastic.Common.CollageModel.CollageState.Collage;

namespace PhototasticAndroid.Screens.CollageSelection.ViewHolders
{
    public class CollageTemplateSelectionAdapterViewHolder : RecyclerView.ViewHolder
    {
        public Action<CollageItemViewModel> _itemSelected;
        public TextView HeaderTextView { get; private set; }
        public RecyclerView CollageTemplateRecyclerView { get; private set; }

        public CollageTemplateSelectionAdapterViewHolder(View itemView, Action<CollageItemViewModel> itemSelected) : base(itemView)
        {
            _itemSelected = itemSelected;
            HeaderTextView = itemView.FindViewById<TextView>(Resource.Id.header);
            CollageTemplateRecyclerView = itemView.FindViewById<RecyclerView>(Resource.Id.collageTemplateRecyclerView);
            CollageTemplateRecyclerView.SetDefaultRecyclerViewStyle();
        }

        public void BindTemplates(ObservableCollection<CollageItemViewModel> items, string title)
        {
            HeaderTextView.Text = title;
            // The states keep the items' order, so an inner position indexes straight back into
            // items.
            var adapter = new CollageTemplateVariationsAdapter(CollageTemplateRecyclerView, items.Select(t => t.Collage.CollageState).ToList())
            {
                OnItemSelectedAction = (view, position) =>
                {
                    var animation = Android.Views.Animations.AnimationUtils.LoadAnimation(Android.App.Application.Context,
                        Resource.Animation.animation_template_selected);
                    // Position 2 selects items.ElementAt(2); the callback runs before the
                    // animation starts.
                    _itemSelected?.Invoke(items.ElementAt(position));
                    view.StartAnimation(animation);
                }
            };
            CollageTemplateRecyclerView.SetAdapter(adapter);
        }

    }
}
