/*
 * Adapts a list of recent collage models to a RecyclerView: it inflates one image item per entry
 * and loads that collage's latest image into it on bind. Taps and long presses are not handled
 * here; they are forwarded as views to the two callbacks given to the constructor.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.RecentCollages;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.FancyCollageSelection;
using PhototasticAndroid.Screens.Start.Store.Adapters;

namespace PhototasticAndroid.Screens.Start
{
    class RecentsCollagesBitmapGridView : RecyclerView.Adapter
    {
        List<RecentCollageModel> _images;

        readonly Action<View> _onItemSelectedAction;
        readonly Action<View> _onLongClick;

        public override int ItemCount => _images.Count;

        public RecentsCollagesBitmapGridView(List<RecentCollageModel> images, Action<View> onItemSelectedAction, Action<View> onLongClick)
        {
            _images = images;
            _onItemSelectedAction = onItemSelectedAction;
            _onLongClick = onLongClick;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is BitmapViewHolder vh)
            {
                // Stores the holder's adapter position as text in the image view's content
                // description, for example "3" for the fourth item.
                vh.BitmapImageView.ContentDescription = vh.AdapterPosition.ToString();
                
                var data = _images[position];
                ImageLoader.LoadLatestImage(data, vh.BitmapImageView);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.RecentImageItemLayout, parent, false);
            var image = itemView.FindViewById<ImageView>(Resource.Id.recentsImageView);

            // The long-press listener sits on the image view but passes the whole inflated item
            // view to the callback; taps are wired through BitmapViewHolder to OnClick.
            image.LongClick += (o, e) => OnLongClick(itemView);
            return new BitmapViewHolder(itemView, OnClick);
        }

        public void OnClick(AdapterClickEventArgs eventArgs)
        {
            _onItemSelectedAction?.Invoke(eventArgs.View);
        }

        public void OnLongClick(View view)
        {
            _onLongClick?.Invoke(view);
        }
    }
}
