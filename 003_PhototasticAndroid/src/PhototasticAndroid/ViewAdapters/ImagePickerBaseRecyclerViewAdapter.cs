/*
 * Shared base for the image grid adapters: inflates the common cell layout and gives every
 * position its own view type.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhototasticAndroid.ViewAdapters
{
    internal abstract class ImagePickerBaseRecyclerViewAdapter : RecyclerView.Adapter
    {
        public abstract override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position);

        public abstract override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

        public abstract override int ItemCount { get; }

        public override int GetItemViewType(int position)
        {
            // Because each position is its own type, a holder is reused only for that same
            // position.
            return position;
        }

        protected View GetItemView(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.image_picker_item, parent, false);

            return itemView;
        }
    }
}
