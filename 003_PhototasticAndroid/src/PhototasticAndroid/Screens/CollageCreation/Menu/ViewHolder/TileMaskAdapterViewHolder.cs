/*
 * Holds one mask tile. It exposes the rounded square view and a premium badge image, both found by
 * resource id. Taps are forwarded with the position current at tap time, and SetStyle switches the
 * rounded selection look.
 */
#nullable disable
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using System;
namespace PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder
{
    public class TileMaskAdapterViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// This ItemView is the inner SquareRelativeLayout, not the itemView passed to the base
        /// constructor; the click handler is attached to the latter.
        /// </summary>
        public SquareRelativeLayout ItemView { get; set; }
        public ImageView PremiumImageView { get; set; }
        public TileMaskAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
            ItemView = itemView.FindViewById<SquareRelativeLayout>(2131230868);
            PremiumImageView = itemView.FindViewById<ImageView>(2131230840);
            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs()
            {
                View = itemView,
                Position = AdapterPosition
            });
        }
        /// <summary>
        /// Holders are reused for other items, so the rounded look stays as last set until this is
        /// called again.
        /// </summary>
        public void SetStyle(bool isSelected)
        {
            ItemView.SetSelectedRounded(isSelected);
        }
    }
}
