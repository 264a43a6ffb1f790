/*
 * Minimal RecyclerView holder around one item view, read back through ItemView by the adapter. The
 * nint/JniHandleOwnership constructor lets the runtime wrap a Java-created instance.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.AssetSelection
{
    public class ViewHolder : RecyclerView.ViewHolder
    {
        public ViewHolder(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
