/*
 * Holds one effect tile. It exposes the square container found by resource id, reports taps with
 * the position current at tap time, and lets the adapter switch the square's selected look.
 */
#nullable disable
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using System;
namespace PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder
{
    public class TileEffectsAdapterViewHolder : RecyclerView.ViewHolder
    {
        public SquareRelativeLayout Container { get; set; }
        public TileEffectsAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
        {
            Container = itemView.FindViewById<SquareRelativeLayout>(2131230792);
            itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs
            {
                View = itemView,
                Position = AdapterPosition
            });
        }
        /// <summary>
        /// Holders are reused for other items, so the look stays as last set until this is called
        /// again.
        /// </summary>
        public void SetStyle(bool isSelected)
        {
            Container.SetSelectedSquare(isSelected);
        }
    }
}
