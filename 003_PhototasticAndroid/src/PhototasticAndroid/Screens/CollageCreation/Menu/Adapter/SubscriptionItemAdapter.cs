/*
 * Lists subscription upgrade items. Each row shows a title, a title with a count and an image
 * resource. A click on any row invokes the optional callback with
 * PurchaseProductOriginPage.NotSet, so the callback learns that a row was tapped but not which
 * one.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Environment;
using PhototasticAndroid.InAppSubscription;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class SubscriptionItemAdapter : RecyclerView.Adapter
    {
        private readonly List<SubscriptionUpgradeItem> _upgrades;
        private readonly Action<PurchaseProductOriginPage> _itemClick;

        /// <summary>
        /// The callback is optional; with null, clicks do nothing.
        /// </summary>
        public SubscriptionItemAdapter(List<SubscriptionUpgradeItem> upgrades, Action<PurchaseProductOriginPage> itemClick = null)
        {
            _upgrades = upgrades;
            _itemClick = itemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                   Inflate(Resource.Layout.SubscriptionAdvantageAdapterLayout, parent, false);

            var viewHolder = new SubscriptionItemAdapterViewHolder(itemView, OnClick);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            SubscriptionUpgradeItem item = _upgrades[position];
            var holder = viewHolder as SubscriptionItemAdapterViewHolder;

            holder.UpgradeNameTextView.Text = item.Title;
            holder.UpgradeVariationsTextView.Text = item.TitleWithCount;
            // ImageSource is used as a drawable resource id.
            holder.UpgradeImageView.SetImageResource(item.ImageSource);
        }

        private void OnClick(AdapterClickEventArgs args)
        {
            // The clicked position in args is not used; every row reports the same value.
            _itemClick?.Invoke(PurchaseProductOriginPage.NotSet);
        }

        public override int ItemCount => _upgrades.Count;

    }
}
