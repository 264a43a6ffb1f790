/*
 * Builds plain ViewGroup.LayoutParams that fill the parent, fill the width and wrap the height, or
 * use any given width and height.
 */
using Android.Views;

namespace Galdaria.Common.Platform.Helpers
{
    public static class LayoutParamsHelper
    {
        public static ViewGroup.LayoutParams GetViewGroup_MatchParent_Params()
        {
            return GetViewGroupParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        }

        public static ViewGroup.LayoutParams GetViewGroup_MatchParent_WrapContent_Params()
        {
            return GetViewGroupParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        /// <summary>
        /// Width and height may be pixel sizes or the MatchParent and WrapContent constants.
        /// </summary>
        public static ViewGroup.LayoutParams GetViewGroupParams(int width, int height)
        {
            return new ViewGroup.LayoutParams(width, height);
        }
    }
}
