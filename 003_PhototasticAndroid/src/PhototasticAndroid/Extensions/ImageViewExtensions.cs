/*
 * Sets both of an ImageView's layout dimensions to wrap-content by editing its existing layout
 * parameters, which must already exist, then reassigning them to apply the change.
 */
using Android.Views;
using Android.Widget;

namespace PhototasticAndroid.Extensions
{
    public static class ImageViewExtensions
    {
        public static void SetWrapContent(this ImageView imageView)
        {
            var layoutParams = imageView.LayoutParameters;
            layoutParams.Height = ViewGroup.LayoutParams.WrapContent;
            layoutParams.Width = ViewGroup.LayoutParams.WrapContent;
            imageView.LayoutParameters = layoutParams;
        }
    }
}
