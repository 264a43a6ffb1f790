/*
 * Sets a view's width and height layout values, with named shortcuts for the MatchParent and
 * WrapContent combinations. A FixedSizeLayout is passed to its own SetSize, so its stored size and
 * measure pass follow. Any other view gets new base layout params if it has none, or has its
 * existing params edited in place.
 */
using Android.Views;
using Galdaria.Common.Platform.Controls;

namespace Galdaria.Common.Platform.Extensions
{
    public static class ViewSetSizeExtensions
    {
        public static void SetViewGroup_MatchParent_Size(this View view)
        {
            view.SetViewGroupSize(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        }
        public static void SetViewGroup_WrapContent_Size(this View view)
        {
            view.SetViewGroupSize(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }
        public static void SetViewGroup_WrapContent_MatchParent_Size(this View view)
        {
            view.SetViewGroupSize(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
        }
        public static void SetViewGroup_MatchParent_WrapContent_Size(this View view)
        {
            view.SetViewGroupSize(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        public static void SetViewGroupSize(this View view, int width, int height)
        {
            if (view is FixedSizeLayout layout)
            {
                layout.SetSize(width, height);
            }
            else
            {
                if (view.LayoutParameters == null)
                {
                    // A plain ViewGroup.LayoutParams is created here, not a subclass specific to
                    // the parent.
                    view.LayoutParameters = new ViewGroup.LayoutParams(width, height);
                }
                else
                {
                    view.LayoutParameters.Width = width;
                    view.LayoutParameters.Height = height;
                    // Reassigning the same params object runs the setter, which makes the view
                    // request a new layout using the edited values.
                    view.LayoutParameters = view.LayoutParameters;
                }
            }
        }
    }
}
