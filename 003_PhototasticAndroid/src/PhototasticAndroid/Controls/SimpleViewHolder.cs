using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhototasticAndroid.Controls
{
    /// <summary>A view holder for an item that is just its view (the adapter works on ItemView).</summary>
    public class SimpleViewHolder : RecyclerView.ViewHolder
    {
        public SimpleViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
