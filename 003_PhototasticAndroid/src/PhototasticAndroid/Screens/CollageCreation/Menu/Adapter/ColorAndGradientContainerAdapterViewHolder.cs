/*
 * Row holder for the container list; it exposes the nested RecyclerView that the container adapter
 * fills with an asset grid.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class ColorAndGradientContainerAdapterViewHolder : RecyclerView.ViewHolder
    {
        public RecyclerView RecyclerView { get; set; }

        public ColorAndGradientContainerAdapterViewHolder(View itemView) : base(itemView)
        {
            this.RecyclerView = itemView.FindViewById<RecyclerView>(Resource.Id.text_color_rv);
        }
    }
}
