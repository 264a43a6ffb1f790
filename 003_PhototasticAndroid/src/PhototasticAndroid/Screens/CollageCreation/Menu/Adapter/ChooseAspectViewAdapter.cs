/*
 * Shows a list of aspect ratios as recycler rows and tracks one selected row. Each row is a
 * container shaped to its ratio, with a centred text label. Clicking a row passes its AspectRatio
 * to the ItemClick handlers, records the position and rebinds all rows, so only that row is styled
 * as selected. No row is selected until the first click.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    internal class ChooseAspectViewAdapter : RecyclerView.Adapter
    {
        private readonly List<AspectRatio> _aspectRatios;
        public event Action<AspectRatio> ItemClick;
        /// <summary>
        /// A value of -1 means no row is highlighted.
        /// </summary>
        private int _lastSelectedIndex = -1;

        public ChooseAspectViewAdapter(List<AspectRatio> aspectRatios, Action<AspectRatio> itemClick)
        {
            _aspectRatios = aspectRatios;
            // Assigning the event inside the class sets the given callback as the only handler.
            // Later += subscriptions add more handlers.
            ItemClick = itemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;

            int layoutId = 0;

            layoutId = Resource.Layout.ChooseAspectViewItem;

            itemView = LayoutInflater.From(parent.Context).
                   Inflate(layoutId, parent, false);

            var viewHolder = new ChooseAspectViewAdapterViewHolder(itemView, OnClick);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var item = _aspectRatios[position];
            float aspectRatioFloat;

            // If computing the ratio throws, the row is drawn with aspect 0 and the bind does not
            // fail.
            try
            {
                aspectRatioFloat = (float)item.GetAspect();
            }
            catch
            {
                aspectRatioFloat = 0;
            }

            var holder = viewHolder as ChooseAspectViewAdapterViewHolder;
            holder.AspectRatioContainer.Aspect = aspectRatioFloat;
            holder.AspectRatioTextView.Text = item.GetAspectString();
            holder.AspectRatioTextView.Gravity = GravityFlags.Center;
            holder.SetStyle(_lastSelectedIndex == position);
        }

        public override int ItemCount => _aspectRatios.Count;

        private void OnClick(AdapterClickEventArgs args)
        {
            try
            {
                // The handlers run first. If the lookup or a handler throws, the selection is left
                // unchanged.
                ItemClick?.Invoke(_aspectRatios[args.Position]);
                _lastSelectedIndex = args.Position;
                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so a failing click does not crash the
                // list.
                Galdaria.Common.Portable.Helpers.Dbg.BreakAndLog(e, nameof(OnClick));
            }
        }
    }
}
