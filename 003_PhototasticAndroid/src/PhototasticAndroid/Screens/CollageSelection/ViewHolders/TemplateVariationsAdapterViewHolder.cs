/*
 * Holder that finds a width-based square layout, by its id, inside an inflated row view.
 */
using Galdaria.Common.Platform.Controls;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageSelection.ViewModels;

namespace PhototasticAndroid.Screens.CollageSelection.ViewHolders
{
    public class TemplateVariationsAdapterViewHolder : RecyclerView.ViewHolder
    {
        public SquareLayoutBasedOnWidth Layout { get; private set; }

        public TemplateVariationsAdapterViewHolder(View itemView) : base(itemView)
        {
            Layout = itemView.FindViewById<SquareLayoutBasedOnWidth>(Resource.Id.squareLayout);
        }
    }
}
